/*
 * Exposes a per-object outline flag and the renderer's shared material, both read and changed by
 * ObjectDirector.
 */
using UnityEngine;

public class ObjectManager : MonoBehaviour
{
    [SerializeField]
    private bool isOutlineOn;

    static bool m_isTest;

    public bool IsOutlineOn
    {
        get
        {
            return isOutlineOn;
        }
    }
    /// <summary>
    /// Uses sharedMaterial, so a set or an edit applies to every renderer sharing that asset.
    /// </summary>
    public Material Material
    {
        get
        {
            return GetComponent<Renderer>().sharedMaterial;
        }
        set
        {
            GetComponent<Renderer>().sharedMaterial = value;
        }
    }

    private void OnValidate()
    {
        
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
