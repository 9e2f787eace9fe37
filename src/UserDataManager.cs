/*
 * Keeps per-user save data, made of a user id, a platform id and three string-keyed maps of ints,
 * floats and strings, and moves it between memory, a file under Application.persistentDataPath and
 * PlayerPrefs. UserData turns its contents into a colon-separated text of escaped key=value lists,
 * passes that text through Encrypter, and reverses both steps when reading. UserDataManager is a
 * scene singleton that holds the loaded users by id. Its static methods read the static instance
 * field that Awake sets, so Awake must run before any of them is called. The settings record, with
 * id SETTINGS_USERID, is kept out of the users dictionary and is stored in its own file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired;

[System.Serializable]
public class UserData
{
	public int userId;
	public string platformId = string.Empty;

	public Dictionary<string, int> intDictionary;
	public Dictionary<string, float> floatDictionary;
	public Dictionary<string, string> stringDictionary;

	public UserData()
	{
		intDictionary = new Dictionary<string, int>();
		floatDictionary = new Dictionary<string, float>();
		stringDictionary = new Dictionary<string, string>();
	}

	public UserData(int userId) : this()
	{
		this.userId = userId;
	}

	public UserData(int userId, Dictionary<string, string> strings, Dictionary<string, int> ints, Dictionary<string, float> floats, string platformId = "")
	{
		this.userId = userId;
		// The three maps are copied, so later changes to the caller's dictionaries do not reach
		// this record. A null dictionary argument makes the copy constructor throw.
		this.intDictionary = new Dictionary<string,int>(ints);
		this.floatDictionary = new Dictionary<string, float>(floats);
		this.stringDictionary = new Dictionary<string, string>(strings);
		this.platformId = platformId;
	}

	public bool HasKey( string key )
	{
		// The check covers all three maps. A key stored only as a float therefore counts as
		// present for the int and string setters in UserDataManager.
		return intDictionary.ContainsKey(key) || floatDictionary.ContainsKey(key) || stringDictionary.ContainsKey(key);
	}

	public int GetInt( string key, int defaultValue = 0 )
	{
		int value = defaultValue;
		// A missing key leaves the value at defaultValue. GetFloat and GetString follow the same
		// pattern.
		if (intDictionary.ContainsKey(key))
		{
			intDictionary.TryGetValue(key, out value);
		}
		return value;
	}

	public void SetInt( string key, int value )
	{
		if (intDictionary.ContainsKey(key))
		{
			intDictionary[key] = value;
		}
		else
		{
			intDictionary.Add(key, value);
		}
	}

	public float GetFloat( string key, float defaultValue = 0.0f)
	{
		float value = defaultValue;
		if (floatDictionary.ContainsKey(key))
		{
			floatDictionary.TryGetValue(key, out value);
		}
		return value;
	}

	public void SetFloat( string key, float value)
	{
		if (floatDictionary.ContainsKey(key))
		{
			floatDictionary[key] = value;
		}
		else
		{
			floatDictionary.Add(key, value);
		}
	}

	public string GetString( string key, string defaultValue = null)
	{
		string value = defaultValue;
		if (stringDictionary.ContainsKey(key))
		{
			stringDictionary.TryGetValue(key, out value);
		}
		return value;
	}

	public void SetString( string key, string value )
	{
		if (stringDictionary.ContainsKey(key))
		{
			stringDictionary[key] = value;
		}
		else
		{
			stringDictionary.Add(key, value);
		}
	}

	public byte[] WriteToBuffer()
	{
		string data = GetDataString();
		// The encrypted string, not the raw data text, is what gets UTF-8 encoded.
		// ReadFromBuffer(byte[]) reverses this by decoding UTF-8 and then decrypting.
		data = Encrypter.EncryptToString(data, string.Empty);
		byte[] result = System.Text.Encoding.UTF8.GetBytes(data);
		Debug.Log("Uncompressed bytes: " + result.Length);
		return result;
	}

	public string GetDataString()
	{
		// Keys and values are escaped with Uri.EscapeDataString, which encodes ';', '=' and ':'
		// inside them. Only the separators added here then remain for ReadFromBuffer to split on.
		// A null string value is written as empty.
		string stringArray = string.Join(";", stringDictionary.Select (x => System.Uri.EscapeDataString(x.Key) + "=" + System.Uri.EscapeDataString(x.Value ?? string.Empty)).ToArray());
		string intArray = string.Join(";", intDictionary.Select (x => System.Uri.EscapeDataString(x.Key) + "=" + x.Value).ToArray());
		string floatArray = string.Join(";", floatDictionary.Select (x => System.Uri.EscapeDataString(x.Key) + "=" + x.Value).ToArray());
		// The five fields are userId, platformId, strings, ints and floats. For example, user 3
		// with platform "p", string name="A B" and int lvl=2, and no floats, gives
		// "3:p:name=A%20B:lvl=2:" with an empty last field.
		string result = string.Join(":", new string[] { userId.ToString(), platformId, stringArray, intArray, floatArray });
		return result;
	}

	public static UserData ReadFromBuffer( byte[] buffer )
	{
		string data = System.Text.Encoding.UTF8.GetString( buffer );
		return ReadFromBuffer(data);
	}

	public static UserData ReadFromBuffer(string data)
	{
		// Both the byte path and the PlayerPrefs path decrypt here, because PlayerPrefs stores the
		// encrypted string directly.
		data = Encrypter.DecryptFromString(data, string.Empty);
		Dictionary<string, string> strings = new Dictionary<string, string>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		string[] substrings = data.Split(':');
		// If the text does not split into exactly five fields, a blank record with userId 0 is
		// returned instead of an error.
		if (substrings.Length != 5)
		{
			return new UserData();
		}
		string userId = substrings[0];
		string platformId = substrings[1];
		string[] stringSplit = substrings[2].Split(';');
		for (int i = 0; i < stringSplit.Length; i++)
		{
			// Empty entries are skipped. An empty section such as "" splits into one empty piece,
			// so a map with no entries reads back as empty.
			if (stringSplit[i].Length > 0)
			{
				string[] keyValue = stringSplit[i].Split('=');
				strings.Add(System.Uri.UnescapeDataString(keyValue[0]), System.Uri.UnescapeDataString(keyValue[1]));
			}
		}
		string[] intSplit = substrings[3].Split(';');
		for (int i = 0; i < intSplit.Length; i++)
		{
			if (intSplit[i].Length > 0)
			{
				string[] keyValue = intSplit[i].Split('=');
				// Duplicate keys make Add throw, and a value that is not a number makes int.Parse
				// throw. The float loop below behaves the same way.
				ints.Add(System.Uri.UnescapeDataString(keyValue[0]), int.Parse(keyValue[1]));
			}
		}
		string[] floatSplit = substrings[4].Split(';');
		for (int i = 0; i < floatSplit.Length; i++)
		{
			if (floatSplit[i].Length > 0)
			{
				string[] keyValue = floatSplit[i].Split('=');
				floats.Add(System.Uri.UnescapeDataString(keyValue[0]), float.Parse(keyValue[1]));
			}
		}

		return new UserData( int.Parse(userId), strings, ints, floats, platformId );
	}

	public bool IsUserAGuest( int userId )
	{
		return false;
	}

	public void SaveToFile()
	{
		string savesPath = Path.Combine(Application.persistentDataPath, "Saves");
		// Only two paths are possible. The settings id maps to ds_settings.dat, and every other
		// userId maps to the same Saves/ds_save.dat.
		string savePath = userId == UserDataManager.SETTINGS_USERID ? Path.Combine(Application.persistentDataPath, "ds_settings.dat") : Path.Combine(Application.persistentDataPath, "Saves/ds_save.dat");
		// File.WriteAllBytes does not create missing directories, so the Saves folder has to exist
		// before the write.
		if (!Directory.Exists(savesPath))
			Directory.CreateDirectory(savesPath);
		if (!File.Exists(savePath))
			File.Create(savePath).Dispose();
		File.WriteAllBytes(savePath, WriteToBuffer());
	}

	public static UserData LoadFromFile( int userId = 0 )
	{
		string savePath = userId == UserDataManager.SETTINGS_USERID ? Path.Combine(Application.persistentDataPath, "ds_settings.dat") : Path.Combine(Application.persistentDataPath, "Saves/ds_save.dat");
		if (!File.Exists(savePath))
		{
			// A missing file yields a fresh record through the manager, which needs the manager's
			// instance to be set.
			return UserDataManager.CreateNewUser(userId);
		}
		return UserData.ReadFromBuffer(File.ReadAllBytes(savePath));
	}

	public void SaveToPlayerPrefs()
	{
		//Add userid to the user id list if needed.
		string data = Encrypter.EncryptToString(GetDataString(), string.Empty);
		List<int> ids = GetUserIdsInPlayerPrefs();
		if (!ids.Contains(userId))
		{
			string idData = PlayerPrefs.GetString("UD_IDS");
			// The first append onto an empty list gives ",3", and a later one gives ",3,7".
			// GetUserIdsInPlayerPrefs drops the empty leading piece.
			idData += "," + userId;
			PlayerPrefs.SetString("UD_IDS", idData);
		}

		// Each user's encrypted data sits under its own key, "UD_" followed by the id, for example
		// "UD_7". The ids list above is the index that LoadAllFromPlayerPrefs walks.
		PlayerPrefs.SetString("UD_" + userId, data);

		PlayerPrefs.Save();
	}

	public static UserData LoadFromPlayerPrefs( int userId )
	{
		string data = PlayerPrefs.GetString("UD_" + userId);

		if (string.IsNullOrEmpty(data))
		{
			return new UserData(userId);
		}
		
		return UserData.ReadFromBuffer(data);
	}

	public static List<UserData> LoadAllFromPlayerPrefs()
	{
		List<UserData> results = new List<UserData>();
		List<int> ids = GetUserIdsInPlayerPrefs();
		for( int i = 0; i < ids.Count; i++ )
		{
			// The data key is read for every id in the index, in list order. The result therefore
			// has one record per listed id.
			string data = PlayerPrefs.GetString("UD_" + ids[i]);
			UserData user = UserData.ReadFromBuffer(data);
			results.Add(user);
		}
		return results;
	}

	public static void DeleteFromPlayerPrefs( int userId )
	{
		List<int> ids = GetUserIdsInPlayerPrefs();
		if (ids.Contains(userId))
		{
			ids.Remove(userId);
			// The list is rewritten without the leading comma, for example [3,7] with 3 removed
			// becomes "7". The data key is deleted even when the id was not listed.
			string idData = string.Join(",", ids.Select(x => x.ToString()).ToArray());
			PlayerPrefs.SetString("UD_IDS", idData);
		}
		PlayerPrefs.DeleteKey("UD_" + userId);

		PlayerPrefs.Save();
	}

	public static List<int> GetUserIdsInPlayerPrefs()
	{
		int[] intIds = new int[0];

		string ids = PlayerPrefs.GetString("UD_IDS");
		if (!string.IsNullOrEmpty(ids))
		{
			// RemoveEmptyEntries turns ",3,7" into ["3","7"]. A non-numeric piece makes int.Parse
			// throw.
			string[] strIds = ids.Split( new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
			intIds = new int[strIds.Length];
			for (int i = 0; i < strIds.Length; i++)
			{
				intIds[i] = int.Parse(strIds[i]);
			}
		}
		return new List<int>(intIds);
	}
}

public class UserDataManager : MonoBehaviour
{
	public delegate void UserDataManagerDelegate();
	public delegate void UserDataManagerUserDelegate( int userId );

	public const int SETTINGS_USERID = -99;

	/// <summary>
	/// This stays -1 until a positive primary id is replaced, either by SetPrimaryUserId or by
	/// OnSuspend.
	/// </summary>
	public static int previousActivePrimaryUser = -1;

	private static UserDataManager instance;
	public static UserDataManager Instance
	{
		get
		{
			if (instance == null)
				instance = GameObject.FindObjectOfType<UserDataManager>();

			return instance;
		}
	}

	public Dictionary<int, UserData> users;

	public static int primaryUserId;
	/// <summary>
	/// This returns null when primaryUserId has no entry in users.
	/// </summary>
	public static UserData PrimaryUser { get { return UserDataManager.GetUser(primaryUserId); } }
	
	private UserData settingsData;
	
	public static UserData SettingsData
	{
		get
		{
			// A lazy load runs LoadUserData with the settings id. It fills settingsData either
			// from ds_settings.dat, when that file parses to the settings id, or through
			// CreateNewUser when the file is missing. If the file parses to any other id,
			// settingsData stays null and this getter returns null.
			if (Instance.settingsData == null)
			{
				UserDataManager.LoadUserData(SETTINGS_USERID);
			}
			return Instance.settingsData;
		}
		set
		{
			Debug.Log("ASSIGNING SETTINGS DATA");
			Instance.settingsData = value;
		}
	}

	/// <summary>
	/// This uses the instance field directly, not the Instance lookup, so it depends on Awake
	/// having run.
	/// </summary>
	public static int userCount { get { return instance.users.Count; } }
	/// <summary>
	/// This counts Rewired joystick controllers only.
	/// </summary>
	public static int ControllerCount { get { return ReInput.controllers.GetControllerCount(ControllerType.Joystick); } } 

	public UserDataManagerDelegate usersChangedCallback;
	public UserDataManagerDelegate primaryUserChangedCallback;
	public UserDataManagerDelegate controllerDisconnectedCallback;
	public UserDataManagerUserDelegate OnUserDataLoadedCallback;

	private string storageLog = string.Empty;

	void Awake()
	{
		instance = this;
		users = new Dictionary<int, UserData>();
	}

	#region API

	public static UserData CreateNewUser( int userId = 0)
	{
		UserData newUser;
		// An id already in users returns the existing record untouched. That makes this method
		// safe to use as get-or-create.
		if (instance.users.ContainsKey(userId) && instance.users.TryGetValue(userId, out newUser))
		{
			return newUser;
		}
		else
		{
			newUser = new UserData(userId);
		}
		// The settings record goes to SettingsData instead of users, so it never appears in
		// GetUser or the user count.
		if ( userId == UserDataManager.SETTINGS_USERID )
		{
			SettingsData = newUser;
			return newUser;
		}
		instance.users.Add(newUser.userId, newUser);
		Debug.Log("Created user " + newUser.userId);
		return newUser;
	}

	public static UserData GetUser( int userId = 0 )
	{
        UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			return user;
		}
		return user;      
	}

	public static bool IsValidUserId( int userId = 0 )
	{
		return instance.users.ContainsKey(userId);
	}

	public static void SetPrimaryUserId( int id )
	{
		if (primaryUserId == id)
		{
			return;
		}
		if ( id > 0 && IsUserAGuest(id))
		{
			return;
		}
		// Only a positive old id is remembered. Switching away from 0 or a negative id keeps the
		// earlier previousActivePrimaryUser.
		if (primaryUserId > 0)
		{
			UserDataManager.previousActivePrimaryUser = primaryUserId;
		}
		primaryUserId = id;
		
		// Listeners hear the primary change first and the users change second.
		OnPrimaryUserChanged();
		OnUsersChanged();
	}

	public static void DeleteUser( int userId = 0 )
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			// Only the PlayerPrefs copy is removed here. The save file on disk is left in place.
			UserData.DeleteFromPlayerPrefs( userId );
			instance.users.Remove(userId);			
		}
	}

	public static void SetInt( int userId, string key, int value, ValueSetMode mode = ValueSetMode.Overwrite)
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			// Overwrite always writes. The other modes compare against the stored value only when
			// HasKey finds the key, and an absent key is simply set.
			if (mode == ValueSetMode.Overwrite)
			{
				user.SetInt( key, value );
			}
			else if ( user.HasKey(key))
			{
					// With Maximum, a stored 5 and a new 3 keep 5. If the key exists only in
					// another map, tempVal is 0, so Maximum with -4 stores 0. A mode other than
					// Maximum or Minimum leaves the value unchanged.
					int tempVal = user.GetInt( key, 0 );
					if (mode == ValueSetMode.Maximum)
					{
						user.SetInt( key, Mathf.Max(tempVal, value));
					}
					else if (mode == ValueSetMode.Minimum)
					{
						user.SetInt( key, Mathf.Min(tempVal, value));
					}
			}
			else
			{
				user.SetInt(key,value);
			}
		}
	}

	public static void SetFloat( int userId, string key, float value, ValueSetMode mode = ValueSetMode.Overwrite)
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			if (mode == ValueSetMode.Overwrite)
			{
				user.SetFloat( key, value );
			}
			else if ( user.HasKey(key))
			{
				float tempVal = user.GetFloat( key, 0.0f );
				if (mode == ValueSetMode.Maximum)
				{
					user.SetFloat( key, Mathf.Max(tempVal, value));
				}
				else if (mode == ValueSetMode.Minimum)
				{
					user.SetFloat( key, Mathf.Min(tempVal, value));
				}
			}
			else
			{
				user.SetFloat(key,value);
			}
		}
	}

	public static void SetString( int userId, string key, string value )
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			user.SetString( key, value );
		}
	}

	public static void SetStringForAllUsers( string key, string value )
	{
		// GetActiveUserIds holds at most the primary user, so the ForAllUsers setters change one
		// record or none.
		List<int> userIds = GetActiveUserIds();
		foreach (int userId in userIds)
		{
			SetString( userId, key, value );
		}
	}

	public static void SetFloatForAllUsers( string key, float value, ValueSetMode mode = ValueSetMode.Overwrite )
	{
		List<int> userIds = GetActiveUserIds();
		foreach (int userId in userIds)
		{
			SetFloat( userId, key, value, mode );
		}
	}

	public static void SetIntForAllUsers( string key, int value, ValueSetMode mode = ValueSetMode.Overwrite)
	{
		List<int> userIds = GetActiveUserIds();
		foreach (int userId in userIds)
		{
			SetInt( userId, key, value, mode);
		}
	}

	public static int GetInt( int userId, string key, int defaultValue = 0 )
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			return user.GetInt( key, defaultValue );
		}
		return defaultValue;
	}

	public static float GetFloat( int userId, string key, float defaultValue = 0.0f)
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			return user.GetFloat( key, defaultValue );
		}
		return defaultValue;
	}

	public static string GetString( int userId, string key, string defaultValue = "" )
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			return user.GetString( key, defaultValue);
		}
		return defaultValue;
	}

	public void AddUserFromBuffer( string buffer )
	{
		UserData newUser = UserData.ReadFromBuffer( buffer );
		if (newUser != null)
		{
			// Add throws if a user with the same id is already loaded. A blank parse result is
			// added as user 0.
			users.Add(newUser.userId, newUser);
		}      
	}

	public static void LoadUserData( int userId = 0 )
	{
		UserData loaded = UserData.LoadFromFile( userId );
		// The settings record is only taken from a loaded file whose parsed id equals
		// SETTINGS_USERID.
		if (loaded != null && loaded.userId == SETTINGS_USERID)
		{
			SettingsData = loaded;
		}     
		if (loaded == null)
		{
			loaded = CreateNewUser( userId );
		}

		OnUserDataLoaded( loaded );
	}
	
	public static void OnUserDataLoaded( UserData user )
	{
		Debug.Log("ON USER DATA LOADED " + (user != null));
		if (user == null) return;

		if (user.userId == SETTINGS_USERID)
		{
			return;
		}
		// Indexer assignment replaces an existing entry instead of throwing the way Add does.
		// Settings data returns before this point and never enters users.
		instance.users[user.userId] = null;
		instance.users[user.userId] = user;

		if (instance.OnUserDataLoadedCallback != null)
		{
			instance.OnUserDataLoadedCallback(user.userId);
		}
	}

	public static void SaveUserData( int userId = 0 )
	{
		UserData user = null;
		if (instance.users.TryGetValue(userId, out user))
		{
			// Each save goes to both PlayerPrefs and the file. The callback reports true without
			// checking either write, and an id not in users saves nothing.
			user.SaveToPlayerPrefs();
			user.SaveToFile();
			OnUserDataSaved( true );
		}
	}

	public static void SaveUserData( params int[] userIds )
	{
		foreach (int id in userIds)
		{
			SaveUserData( id );
		}
	}
	
	public static void OnUserDataSaved( bool success )
	{
		LogStorage("USER DATA SAVED " + success);
		Debug.Log("USER DATA SAVED " + success);
	}

	// the platform's sign-in service is not here: the primary user is signed in until the host signs them out
	public static bool primaryUserSignedIn = true;

	public static List<int> GetActiveUserIds()
	{
		List<int> playing = new List<int>();
		// When primaryUserSignedIn is false, the list is empty.
		if (primaryUserSignedIn) playing.Add( UserDataManager.primaryUserId );
		return playing;
	}

	public static string GetUserDisplayName( int userId )
	{
		string result = "FFFFFFFF-FFFFFFF";
		return result;
	}
	
	public static bool IsUserAGuest( int userId )
	{
		return false;	
	}

	#endregion

	#region Callbacks

	public static void OnSuspend()
	{
		// This records the primary user in the same way SetPrimaryUserId does, but changes nothing
		// else.
		if (UserDataManager.primaryUserId > 0)
		{
			UserDataManager.previousActivePrimaryUser = UserDataManager.primaryUserId;
		}
	}

	public static void OnResume()
	{
	}

	public static void OnUsersChanged()
	{
		Debug.Log("ON USERS CHANGED!");
		if (instance.usersChangedCallback != null)
		{
			instance.usersChangedCallback();
		}
	}
	
	public static void OnPrimaryUserChanged()
	{
		Debug.Log("ON PRIMARY USER CHANGED");	      
		if (instance.primaryUserChangedCallback != null)
		{
			instance.primaryUserChangedCallback();
		}       
	}
	
	public static void OnControllerDisconnected()
	{
		Debug.Log("CONTROLLER DISCONNECTED");
		if (instance.controllerDisconnectedCallback != null)
		{
			instance.controllerDisconnectedCallback();
		}
	}

	public static int GetControllerCountForUser( int userId )
	{
		return 1;
	}

	public static void LoadUsersFromPlayerPrefs()
	{
		List<UserData> loaded = UserData.LoadAllFromPlayerPrefs();
		// The dictionary is replaced outright, so users that were loaded before but are not
		// indexed in PlayerPrefs are dropped. Two entries parsing to the same id make Add throw.
		instance.users = new Dictionary<int, UserData>();
		foreach (UserData user in loaded)
		{
			instance.users.Add(user.userId, user);
		}
	}

	#endregion
	#region Debug functions

	public static void LogStorage(string str)
	{
	}



	#endregion
    




}
