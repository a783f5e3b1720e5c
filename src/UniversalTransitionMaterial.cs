/*
 * Sets shader properties on the wrapped material for a transition between two textures that a rule
 * texture controls. The properties are rate, vague, the screen scale, which texture is main and
 * which is sub, the rule texture with its texel size, and a UV window into it. Each setter does
 * nothing when the material did not load.
 */
using UnityEngine;

public class UniversalTransitionMaterial : MaterialWrapper
{
    public UniversalTransitionMaterial( string material_path ) : base( material_path ) 
    {

    }

    public void setRate( float rate )
    {
        if( m_material != null ){
            m_material.SetFloat( "rate", rate );  
        } 
    }

    public void setVague( float vague )
    {
        if( m_material != null ){
            m_material.SetFloat( "vague", vague );  
        } 
    }

    public void setScreenScale( float scale_w, float scale_h )
    {
        if( m_material != null ){
            m_material.SetFloat( "scale_w", scale_w );  
            m_material.SetFloat( "scale_h", scale_h );  
        } 
    }

    public void setTarget( TARGET target, Texture render0, Texture render1 )
    {
        if( m_material != null ){
            
            // NEW puts render0 in _MainTex and render1 in _SubTex; any other TARGET value swaps
            // them.
            if( target == TARGET.NEW ){
                m_material.SetTexture( "_MainTex", render0 );
                m_material.SetTexture( "_SubTex", render1 );
            }else{
                m_material.SetTexture( "_MainTex", render1 );
                m_material.SetTexture( "_SubTex", render0 );
            }
        } 
    }

    public void setRuleTexture( Texture texture )
    {
        if( m_material != null ){
            m_material.SetTexture( "_RuleTex", texture );
            
            // The texel size is the reciprocal of the texture size; a 256x128 texture gives
            // 0.00390625 and 0.0078125.
            Vector2 texel;
            texel.x = 1.0f / ((float)texture.width);
            texel.y = 1.0f / ((float)texture.height);
            
            m_material.SetFloat( "texel_offset_x", texel.x );
            m_material.SetFloat( "texel_offset_y", texel.y );
        }
    }

    public Vector2 ruleTextureSize
    {
        get 
        {
            // The size stays zero when there is no material or no rule texture.
            Vector2 size = Vector2.zero;
            
            if( m_material != null ){
                Texture tex = m_material.GetTexture( "_RuleTex" );
                if( tex != null ){
                    size.x = tex.width;
                    size.y = tex.height;
                }
            }
            
            return size;
        }
    }

    public void setRuleTextureUV( Rect uvRect )
    {
        if( m_material != null ){
            // The rect is packed into one vector as x, y, width, height.
            m_material.SetVector( "rule_UV", new Vector4( uvRect.x, uvRect.y, uvRect.width, uvRect.height ) );
        }
    }
}
