/// <summary>
/// Friend title choices, with NONE at zero and E_FriendTitle_MAX bounding them.
/// </summary>
public enum eFriendTitle : byte
{
  E_FriendTitle_NONE = 0,
  E_FriendTitle_FRIEND = 1,
  E_FriendTitle_FIND_FRIEND = 2,
  E_FriendTitle_MAX = 3,
}
