public partial class MGUIScreenBase
{
	/// <summary>
	/// closed is the first value, so a default SCREEN_STATE is closed.
	/// </summary>
	public enum SCREEN_STATE { closed, open, closing }

	public enum OBJ_ALIGN { left, right, top, bottom }
}
