/*
 * A thin accessor around one PlayerGraphicSettings object. It holds the reference, so every setter
 * writes straight into the save data that PlayerData.Save serializes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerGraphicSettingsWrapper
{
	PlayerGraphicSettings playerGraphicSettings;

	public PlayerGraphicSettingsWrapper(PlayerGraphicSettings playerGraphicSettings)
	{
		this.playerGraphicSettings = playerGraphicSettings;
	}

	public Vector2 GetOriginalScreenResolution()
	{
		return new Vector2(playerGraphicSettings.OriginalScreenWidth, playerGraphicSettings.OriginalScreenHeight);
	}

	public Dictionary<GraphicSettings.GraphicSettingsType, int> GetQualitySettings
	{
		get { return playerGraphicSettings.GraphicQualitySettings; }
	}

	public Dictionary<GraphicSettings.GraphicSettingsType, int> SetRecomendedSettings
	{
		set { playerGraphicSettings.GraphicQualitySettings = value; }
	}

	/// <summary>
	/// These three methods index GraphicQualitySettings directly, so it must be assigned first.
	/// GetIdOfSetting throws KeyNotFoundException for a type that is not present.
	/// </summary>
	public bool IsContainsSetting(GraphicSettings.GraphicSettingsType type)
	{
		return playerGraphicSettings.GraphicQualitySettings.ContainsKey(type);
	}

	public int GetIdOfSetting(GraphicSettings.GraphicSettingsType type)
	{
		return playerGraphicSettings.GraphicQualitySettings[type];
	}

	public void SetIdOfSetting(GraphicSettings.GraphicSettingsType type, int id)
	{
		playerGraphicSettings.GraphicQualitySettings[type] = id;
	}
}
