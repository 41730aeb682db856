/*
 * Returns an empty settings table, because the settings enum has no members to recommend.
 */
using System.Collections.Generic;

public static class GraphicSettings
{
    public enum GraphicSettingsType
    {
    }

    public static Dictionary<GraphicSettingsType, int> GetRecomendedGraphicSettings()
    {
        return new Dictionary<GraphicSettingsType, int>();
    }
}
