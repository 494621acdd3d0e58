/// <summary>
/// Setting kinds, music at zero and sound at one; E_STTT_MAX is two.
/// </summary>
public enum eSettingType : byte
{
  E_STTT_MUSIC = 0,
  E_STTT_SOUND = 1,
  E_STTT_MAX = 2,
}
