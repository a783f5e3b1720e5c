/*
 * Loads a Material from Resources by path when constructed and returns it from getMaterial; the
 * field is null if the path doesn't load a Material.
 */
using UnityEngine;

public class MaterialWrapper
{
    protected Material m_material;
    
    public MaterialWrapper( string material_path )
    {
        load( material_path );
    }

    protected void load(string material_path)
    {
        m_material = Resources.Load( material_path ) as Material;    
    }

    public Material getMaterial()
    {
        return m_material;
    }
}
