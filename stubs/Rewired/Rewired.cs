// Stand-in for the Rewired input plugin (not the real plugin): players 0 to 3 whose buttons and axes
// the host sets (SetButton / SetAxis), and a joystick count the host sets. GetButtonDown / GetButtonUp
// are true only in the frame of the change (the next frame run after the host's call).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
	public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

	public class Controller {
		public string name;
		public Controller(string inName) { name = inName; }
	}

	public class Joystick : Controller {
		public bool supportsVibration = true;
		public int vibrationMotorCount = 2;
		public float[] motorLevels = new float[2];
		public Joystick(string inName) : base(inName) { }
		/// <summary>
		/// The level is stored per motor but duration is ignored, so the level stays until the next
		/// call; in Rewired the motor stops after duration seconds.
		/// </summary>
		public void SetVibration(int motorIndex, float motorLevel, float duration) {
			motorLevels[motorIndex] = motorLevel;
		}
	}

	public class Player {
		private class ButtonState { public bool down; public int changedFrame = -1; }
		private readonly Dictionary<string, ButtonState> _buttons = new Dictionary<string, ButtonState>();
		private readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		public readonly int id;
		public readonly ControllerHelper controllers;

		public Player(int inId) {
			id = inId;
			controllers = new ControllerHelper(this);
		}

		public class ControllerHelper {
			private readonly Player _player;
			public ControllerHelper(Player inPlayer) { _player = inPlayer; }
			public IList<Joystick> Joysticks {
				get { return _player.id < ReInput.controllers.joystickCount ? new[] { ReInput.controllers.joystick(_player.id) } : new Joystick[0]; }
			}
		}

		// host
		public void SetButton(string action, bool down) {
			ButtonState state;
			if (!_buttons.TryGetValue(action, out state)) _buttons[action] = state = new ButtonState();
			if (state.down == down) return;
			state.down = down;
			state.changedFrame = Time.frameCount + 1;
			ReInput.controllers.lastActive = id;
		}

		public void SetAxis(string action, float value) {
			_axes[action] = value;
			ReInput.controllers.lastActive = id;
		}

		public float GetAxis(string action) {
			float value;
			return _axes.TryGetValue(action, out value) ? value : 0f;
		}

		public bool GetButton(string action) {
			ButtonState state;
			return _buttons.TryGetValue(action, out state) && state.down;
		}

		public bool GetButtonDown(string action) {
			ButtonState state;
			return _buttons.TryGetValue(action, out state) && state.down && state.changedFrame == Time.frameCount;
		}

		public bool GetButtonUp(string action) {
			ButtonState state;
			return _buttons.TryGetValue(action, out state) && !state.down && state.changedFrame == Time.frameCount;
		}
	}

	public class PlayerHelper {
		private readonly List<Player> _players = new List<Player>();
		/// <summary>
		/// There are always four players, with ids 0 to 3; Rewired builds its players from the
		/// settings in its input manager.
		/// </summary>
		public PlayerHelper() { for (int i = 0; i < 4; i++) _players.Add(new Player(i)); }
		public Player GetPlayer(int id) { return id >= 0 && id < _players.Count ? _players[id] : null; }
		public IList<Player> AllPlayers { get { return _players; } }
	}

	public class ControllerHelper {
		private readonly List<Joystick> _joysticks = new List<Joystick>();
		private readonly Controller _keyboard = new Controller("Keyboard");
		/// <summary>
		/// A public field that the host sets; in Rewired, joystickCount is read-only and follows
		/// the joysticks actually connected.
		/// </summary>
		public int joystickCount;
		internal int lastActive = -1;

		internal Joystick joystick(int index) {
			while (_joysticks.Count <= index) _joysticks.Add(new Joystick("Joystick " + (_joysticks.Count + 1)));
			return _joysticks[index];
		}

		public int GetControllerCount(ControllerType type) {
			switch (type) {
			case ControllerType.Joystick: return joystickCount;
			case ControllerType.Keyboard: case ControllerType.Mouse: return 1;
			default: return 0;
			}
		}

		public Controller GetLastActiveController() {
			return lastActive >= 0 && lastActive < joystickCount ? joystick(lastActive) : _keyboard;
		}
	}

	public static class ReInput {
		public static PlayerHelper players = new PlayerHelper();
		public static ControllerHelper controllers = new ControllerHelper();

		// host / tests: back to no input and no joysticks
		public static void Reset() {
			players = new PlayerHelper();
			controllers = new ControllerHelper();
		}
	}
}

namespace Rewired.UI.ControlMapper {
	// named by a using in the game's screens only
	public static class Placeholder { }
}
