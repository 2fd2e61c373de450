/*
 * Lazily loads the InputIcon asset from a Resources folder and caches it in a static field,
 * exposing the TextMeshPro sprite asset it holds.
 */
using TMPro;
using UnityEngine;
namespace GardeRen4unity.Configs
{
    [CreateAssetMenu(fileName = "InputIcon",menuName = "GardeRen/InputIcon")]
    public class InputIconSo : ScriptableObject
    {
        private static InputIconSo _instance;

        public static InputIconSo GetIconSo()
        {
            // If no asset named InputIcon exists under Resources, null is returned and the load is
            // tried again on the next call.
            if (_instance==null)
            {
                _instance = Resources.Load<InputIconSo>("InputIcon") ;
            }
            return _instance; 
        }
        
        public TMP_SpriteAsset spriteAsset;
    }
}
