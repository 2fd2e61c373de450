/*
 * Contract for objects that expose a Vector3 Position that can be read and written.
 */
using UnityEngine;

namespace GardeRen
{
    public interface ISyncPosition
    {
        Vector3 Position { get; set; }
    }
}
