/*
 * Lazily loads the three configuration assets from Resources on first access and caches them, so
 * callers share one instance of each. If an asset is not found, the field stays null and the load
 * is tried again on the next access.
 */
using UnityEngine;

public class ConfigData
{
    private static ClothConfigData clothConfig;
    public static ClothConfigData ClothConfig
    {
        get
        {
            if (clothConfig == null)
            {
                // Resources paths are relative to a Resources folder and leave out the file
                // extension.
                clothConfig = Resources.Load<ClothConfigData>(@"ScriptableObject/ClothConfig");
            }
            return clothConfig;
        }
    }

    private static RandomPropsConfigData randomPropsConfig;
    public static RandomPropsConfigData RandomPropsConfig
    {
        get
        {
            if (randomPropsConfig == null)
            {
                randomPropsConfig = Resources.Load<RandomPropsConfigData>(@"ScriptableObject/RandomProps");
            }
            return randomPropsConfig;
        }
    }

    private static DiamondConfigData diamonConfig;
    public static DiamondConfigData DiamonConfig
    {
        get
        {
            if (diamonConfig == null)
            {
                diamonConfig = Resources.Load<DiamondConfigData>(@"ScriptableObject/DiamondConfig");
            }
            return diamonConfig;
        }
    }
}
