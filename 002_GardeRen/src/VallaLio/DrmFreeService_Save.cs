/*
 * Save service that uses StandaloneService_Save's behavior unchanged, with no overrides.
 */
using UnityEngine;
 
namespace VallaLio
{
	public class DrmFreeService_Save : StandaloneService_Save
	{

	}
}
