/*
 * Lazily created, shared sprite dictionary keyed by string; Get builds the single instance on its
 * first call and returns that same instance afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

// clean shared object to avoid storing sprites with gameobjects
public class MovieImages
{
    private static MovieImages m_instance;

    public Dictionary<string, Sprite> images { get; set; }

    private MovieImages()
    {
        images = new Dictionary<string, Sprite>();
    }

    static public MovieImages Get()
    {
        if (m_instance == null)
        {
            m_instance = new MovieImages();
        }
        return m_instance;
    }

}
