/*
 * Writes an integer layer value into this sprite's material as the "_Layer" shader property, both
 * at Start and whenever Layer is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MaskLink : MonoBehaviour
{
    [SerializeField]
    private int m_Layer = 1;

    public int Layer
    {
        get
        {
            return m_Layer;
        }
        set
        {
            m_Layer = value;
            UpdateMaterial();
        }
    }

    private Material m_Material;

    void Start()
    {
        UpdateMaterial();
    }

    private void UpdateMaterial()
    {
        // The material is fetched here rather than at Start, so assigning Layer before Start still
        // works.
        if (m_Material == null)
        {
            m_Material = GetComponent<SpriteRenderer>().material;
        }
        m_Material.SetInt("_Layer", m_Layer);
    }
}
