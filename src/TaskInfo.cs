using System;

[Serializable]
public class TaskInfo
{
    public int CurrentCount;
    public int MaxCount;
    public TypeMoney CurrentTypeMoney;
    public double RewardValue;
    public string HeaderLocalizationKey;
    /// <summary>
    /// Its text takes MaxCount as {0}.
    /// </summary>
    public string TaskTextLocalizationKey;
}
