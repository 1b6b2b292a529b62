using UnityEngine;

/// <summary>
/// Serialized so its fields can be edited in the inspector as part of a list.
/// </summary>
[System.Serializable]
public class ThemesData  
{
  public  int unlockOnLevel;

  public  bool isUnlocked;

}//public class ThemesData...
