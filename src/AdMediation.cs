/*
 * Keeps one shared AdMediation object, created the first time Instance is read.
 */
using UnityEngine;

public class AdMediation{
    private static AdMediation instance;

    public AdMediation ()
    {
        
    }

    public static AdMediation Instance
    {
        get
        {
            // The first read creates the object, and every later read returns that same object.
            if (instance == null)
            {
                instance = new AdMediation();
            }
            return instance;
        }
       
    }

    public static void CompletedVid()
    {
        
    }
}
