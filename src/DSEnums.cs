// The game's shared enums, with the values its code uses.

public enum MAINSTATE { menu, game }

public enum GAMETYPE { twoP, fourP }

/// <summary>
/// none and any come before the four robot colours; PlatformColor below uses none as the platform
/// white.
/// </summary>
public enum INTERACTION_COLOR { none, any, red, blue, yellow, green }

public enum ENGINESTATE { wait, gameplay, failState, winState }

/// <summary>
/// UNDEFINED is 0, so it is the value of any GAMEOVER_TYPE field left unset.
/// </summary>
public enum GAMEOVER_TYPE { UNDEFINED, win }

public enum RosterItemState { None, Disconnected, Connected, SignedIn, Joined }

/// <summary>
/// The values are explicit: protocol_A and protocol_B are 0 and 1 and starter is 4, so casting 2 or
/// 3 to this enum gives no named member.
/// </summary>
public enum ButtonPromptValues { protocol_A = 0, protocol_B = 1, starter = 4 }

public enum eKeys { Confirm, Cancel }

public enum ValueSetMode { Overwrite, Maximum, Minimum }

public enum ENUM_DataType { dt_void, dt_int, dt_float, dt_bool, dt_string, dt_list, dt_dictionary, dt_baseObj, dt_custom }

public enum ROOM_STATE { intro, normal }

public enum EYE_STATE { open, partial, strain, squint, bored, freight, nervious, closed }

public enum CONTROLSTICK { left, right }

public enum BEAMER_TYPE { horizontal, vertical, hat }

public enum TILE_ORIENTATION { front, left, right }

public enum DROP_TYPE { trigger, inverseTrigger, auto }

public enum FINAL_MESH_RULE { forceCube, roomNumCube }

public enum CUBE_DRESS_TYPE { none }

public enum SHIELD_ASSET_WIDTH { one, two, four }

public enum MOVE_CONDITION { alwaysMove, stopIfTriggered, moveIfTriggered }

public enum LINKTYPE { position, rotation, all }

// the neutral colour of a platform that no robot's colour triggers
public static class PlatformColor {
	/// <summary>
	/// A const alias, so comparing with platformWhite is comparing with INTERACTION_COLOR.none.
	/// </summary>
	public const INTERACTION_COLOR platformWhite = INTERACTION_COLOR.none;
}
