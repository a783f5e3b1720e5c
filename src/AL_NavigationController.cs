/*
 * Collects AL_NavigationObj instances in a private list; Add appends in call order and allows
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_NavigationController
{
    private List<AL_NavigationObj> m_objList = new List<AL_NavigationObj>();
    
    public AL_NavigationController()
    {
        
    }
    
    public void Add( AL_NavigationObj obj )
    {
        m_objList.Add( obj );
    }
}
