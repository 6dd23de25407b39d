/*
 * Drives Google Play Games sign-in, leaderboards, achievements and saved-game storage through one
 * component on a persistent "Plugins" object, and is active only on Android. setupClient must run
 * before connect. connect counts sign-in attempts in PlayerPrefs; on success, onLoginResult
 * reopens any leaderboard or achievement UI that was asked for while signed out, then fires the
 * one-shot login callback. Loads record their key in m_cloudKey, open the slot under a 20 second
 * timeout and report through m_onCloudReturn. Saves turn text into its UTF-16 code units and
 * commit them, with m_savingFile blocking overlapping saves.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Events;
using System;
public class GameAgent : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key that holds how many unforced sign-in attempts have been made since the count
	/// was last reset.
	/// </summary>
	private const string SIGN_IN_ATTEMPT = "GplaySignInAttemptCount";
	protected static GameAgent m_instance;

	protected AndroidJavaObject m_pluginObject;
	
	protected string m_userId;
	/// <summary>
	/// Starts true. A successful sign-in whose user id differs from the stored one sets it false,
	/// and logout also sets it false.
	/// </summary>
	protected bool m_isSameAccount;

	protected bool m_checkAccount;
	
	/// <summary>
	/// Stops saveCloudData from starting a second save; the commit callback, a failed open or a
	/// throwing commit clears it.
	/// </summary>
	protected bool m_savingFile;
	/// <summary>
	/// Time.time at the last commit. The next save adds the seconds since then to the file's played
	/// time, so the first save counts from startup.
	/// </summary>
	protected float m_playedTimeSaved;
	private StateLoadedListener m_stateListener;

	/// <summary>
	/// Set by setupClient and 0 until then, which makes every unforced connect return without
	/// trying.
	/// </summary>
	protected int m_maxAttemptCount;
	
	/// <summary>
	/// Set to null after each sign-in result, so subscribers must subscribe again for every
	/// connect.
	/// </summary>
	public event Action<bool> m_loginCallback;
	
	public event Action<bool, string, Int64> m_scoreCallback;
	public event Action<bool, string> m_achievementCallback;
	public event Action<bool, int, string> m_onCloudReturn;

	
	/// <summary>
	/// Metadata of the slot opened by the last successful load; a save to the same key writes
	/// through it without opening the slot again.
	/// </summary>
	protected ISavedGameMetadata m_saveGameFile;
	
	public static GameAgent Instance {
		get {
			if (m_instance == null) {
				createInstanceIfNeed();
			}
			return m_instance;
		}
	}
	
	public static void createInstanceIfNeed(){
		if( m_instance == null){
			
			// Attaches to an existing object named Plugins when there is one, otherwise creates
			// that object.
			GameObject mainObj = GameObject.Find("Plugins");
			if(mainObj == null){
				mainObj = new GameObject("Plugins");
			}
			
			m_instance = mainObj.AddComponent<GameAgent>();
			
			m_instance.init();
		}
	}
	
	public bool m_authenticating { get; private set; }
	
	protected bool m_runnable;
	protected bool m_logging;
	
	// this use to store current active Leader Board ID
	protected int m_loginAction;
	protected string m_leaderboardId;
	
	/// <summary>
	/// Key of the load in progress, or -1 when none; results and the timeout report this key and
	/// mostly reset it.
	/// </summary>
	protected int m_cloudKey;
	
	/// <summary>
	/// Bytes held for writing while a slot is being opened for a save.
	/// </summary>
	protected byte[] tempData;
	private void init(){
		
		m_runnable = false;
		
		m_authenticating = false;
		m_logging = false;
		
		m_loginAction = -1;
		m_cloudKey = -1;
		
		m_leaderboardId = string.Empty;
		
		m_loginCallback = null;
		
		// Keeps the object alive across scene loads, and with it the pending callbacks and the
		// Invoke timeout.
		DontDestroyOnLoad(this.gameObject);
		
		if( Application.platform == RuntimePlatform.Android){
			m_runnable = true;
			
			m_saveGameFile = null;
			m_userId = string.Empty;
			m_isSameAccount = true;
			
			m_savingFile = false;
			
		}
	}
	
	public void setupClient(bool _withCloudData, bool _logEnable, bool _autoSignIn, int _maxAttemptCount, bool _checkAccount, bool _enableDeprecatedCloudSave){
		if(!m_runnable)
			return;
		
		m_logging = _logEnable;

		Debug.Log("Running setup client!!");
			
		m_checkAccount = _checkAccount;
			
		m_maxAttemptCount = _maxAttemptCount;
			
		// Saved games are always enabled; the older cloud save API is enabled only when asked for.
		PlayGamesClientConfiguration.Builder configBuilder = new PlayGamesClientConfiguration.Builder().EnableSavedGames();
		if(_enableDeprecatedCloudSave){
			configBuilder.EnableDeprecatedCloudSave();
		}
			
		PlayGamesPlatform.InitializeInstance(configBuilder.Build());
			
		PlayGamesPlatform.DebugLogEnabled = _logEnable;
			
		// Activate makes Play Games the Social platform that connect and the other calls go
		// through.
		PlayGamesPlatform.Activate();
	}

	public void connect(bool _force = false){
		if(m_logging){
			Debug.Log("Connect with Force: " + _force);
		}
		// Returns while signed in or while a sign-in is pending, so only one Authenticate callback
		// is outstanding at a time.
		if(!m_runnable || m_authenticating || Social.localUser.authenticated)
			return;
			
		m_authenticating = true;
		m_loginAction = -1;
		m_leaderboardId = string.Empty;
			
		// Sign-in attempts are counted in PlayerPrefs across launches; once the count reaches
		// m_maxAttemptCount, unforced connects stop until a sign-in succeeds, logout or a forced
		// connect resets it.
		int attempt = PlayerPrefs.GetInt(SIGN_IN_ATTEMPT, 0);
		if(_force){
			attempt = 0;
		}
		else {
			// With a limit of 3, the calls that raise the count to 1, 2 and 3 try to sign in; the
			// fourth unforced call returns and the count stays at 3.
			if(attempt >= m_maxAttemptCount){
				m_authenticating = false;
				return;
			}
				
			++ attempt;
		}
			
		PlayerPrefs.SetInt(SIGN_IN_ATTEMPT, attempt);
			
		Social.localUser.Authenticate((bool success) => {
			if(success){
				Debug.Log("Social.localUser.Authenticate SUCCESS");
				PlayerPrefs.SetInt(SIGN_IN_ATTEMPT, 0);
					
				if(m_checkAccount){
						
					string currentUserId = Social.localUser.id;
						
					// The first successful sign-in with no stored id only records the id; each
					// later one compares with the previous id.
					if(!(string.IsNullOrEmpty(m_userId))){
						m_isSameAccount = (currentUserId == m_userId);
					}
							
					m_userId = currentUserId;
				}
				onLoginResult(string.Empty);
			}
			else{
				Debug.Log(" Social.localUser.Authenticate FAIL");
				
				onLoginResult("Can't Login!");
			}
		});
	}
	
	public bool isSameAccount(){
		if(!m_runnable || m_authenticating){
			return false;
		}
		return m_isSameAccount;
	}
	
	public string getAccountName(){
		if(!m_runnable || m_authenticating){
			return string.Empty;
		}
		if(Social.localUser.authenticated){
			return Social.localUser.userName;
		}
		return string.Empty;
	}
	
	public void showDefaultLeaderBoardUI(){
		if(!m_runnable){
			return;
		}
		if (!Social.Active.localUser.authenticated) {
			connect(true);
			// connect sets m_loginAction to -1, so the action is recorded after the call;
			// onLoginResult reopens this UI once sign-in succeeds.
			m_loginAction = 1;
		}
		else {
			Social.ShowLeaderboardUI();
		}
	}
	
	public void showLeaderBoardUI(string _id){
		
		if(!m_runnable){
			return;
		}
		if (!Social.Active.localUser.authenticated) {
			connect(true);
			m_loginAction = 2;
			m_leaderboardId = _id;
		}
		else {
			PlayGamesPlatform.Instance.ShowLeaderboardUI(_id);
		}
	}
	
	public void showAchievementUI(){
		
		if(!m_runnable){
			return;
		}
		if (!Social.Active.localUser.authenticated) {
			connect(true);
			m_loginAction = 3;
		}
		else {
			Social.ShowAchievementsUI();
		}
	}
	
	public void submitScore(string _id, Int64 _score){
		if(!m_runnable || !Social.Active.localUser.authenticated)
			return;
			
		Social.ReportScore(_score, _id, (bool success) => {
			if(m_scoreCallback == null)
				return;
			if(success){
				// Packs the result as status|message|id|score for onSubmitScore, with status 0
				// meaning success, e.g. "0||board|1500".
				onSubmitScore( String.Format("{0}|{1}|{2}|{3}", "0", string.Empty, _id, _score));
			}
			else {
				onSubmitScore( String.Format("{0}|{1}|{2}|{3}", "1", "Submit Error!", _id, _score));
			}
				
		});
	}
	
	public void submitAchievement(string _achievementId){
		if(!m_runnable || !Social.Active.localUser.authenticated)
			return;
		
		// Reports 100 percent, which unlocks the achievement outright.
		Social.ReportProgress(_achievementId, 100.0f, (bool success) =>{
			if(m_achievementCallback == null){
				return;
			}
			if(success){
				onSubmitAchievement( String.Format("{0}|{1}|{2}", "0", string.Empty, _achievementId));
			}
			else {
				onSubmitAchievement( String.Format("{0}|{1}|{2}", "1", "Achievement Error!", _achievementId));
			}
		});
	}
	public void submitIncrementAchievement(string _achievementId, float _steps){
		if(!m_runnable || !Social.Active.localUser.authenticated){
			return;
		}
		// Fractional steps are truncated, so 2.7 becomes 2; anything below 1 sends nothing and
		// raises no callback.
		int steps = (int)_steps;
		if(steps > 0){
			PlayGamesPlatform.Instance.IncrementAchievement(_achievementId, steps, (bool success) => {
				if(m_achievementCallback == null){
					return;
				}
				if(success){
					onSubmitAchievement( String.Format("{0}|{1}|{2}", "0", string.Empty, _achievementId));
				}
				else {
					onSubmitAchievement( String.Format("{0}|{1}|{2}", "1", "Achievement Error!", _achievementId));
				}
			});
		}
	}
	
	public void resetAchievement(){
		if(!m_runnable || !Social.Active.localUser.authenticated)
			return;
		Debug.Log("reset Achievement is not available on Android Currently!");
	}
	
	public void saveCloudData(int _key, string _data){
		if(!m_runnable){
			return;
		}
		if(string.IsNullOrEmpty(_data)){
			return;
		}
		if(m_savingFile){
			return;
		}
		if(!Social.Active.localUser.authenticated){
			return;
		}
		m_savingFile = true;
		if(m_logging){
			Debug.Log("saveCloudData Key: " + _key +", data: " + _data);
		}
		this.tempData = GetBytes(_data);
		// Reuses the file opened by the last load when it is the key's slot; otherwise opens the
		// slot named by the key first and writes in OnResultOpenSaveFileForSaved.
		if(m_saveGameFile != null && m_saveGameFile.IsOpen && m_saveGameFile.Filename == _key.ToString()){

			// Played time grows by the seconds since the last save, e.g. 100 s stored plus 30 s
			// gives 130 s.
			TimeSpan ts = m_saveGameFile.TotalTimePlayed.Add(TimeSpan.FromSeconds(Time.time - m_playedTimeSaved));
			SaveGame( m_saveGameFile, this.tempData, ts);
			this.tempData = null;
		}
		else{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			// A conflict is settled by keeping the original version.
			savedGameClient.OpenWithManualConflictResolution(
				_key.ToString(),
				DataSource.ReadCacheOrNetwork,
				false,
				(resolver, original, originalData, unmerged, unmergedData) => {
				if (m_logging) {
					Debug.Log("Conflict get on Save!");
				}
				resolver.ChooseMetadata(original);
				},
				 OnResultOpenSaveFileForSaved);
		}
	}
	
	public void loadCloudData(int _key){
		if(!m_runnable){
			return;
		}
		m_cloudKey = _key;
		if(!Social.Active.localUser.authenticated){
			// Reports failure at once when signed out.
			m_onCloudReturn(false, _key, null);
			m_cloudKey = -1;
		}
		else{
			OpenSavedGame(_key.ToString());
		}

	}
	
	public void loadLegacyCloudData(int _key){
		if(!m_runnable){
			return;
		}
		m_cloudKey = _key;
		if(!Social.Active.localUser.authenticated){
			m_onCloudReturn(false, m_cloudKey, null);
			return;
		}
		if(m_stateListener == null){
			m_stateListener = new StateLoadedListener();
		}
		// One handler answers every load with the slot that it loaded.
		m_stateListener.m_callback = onLoadedDataBack;
		PlayGamesPlatform.Instance.LoadState(_key, m_stateListener);
	}
	
	private void OnResultOpenSaveFileForSaved(SavedGameRequestStatus status, ISavedGameMetadata game){
		if(status == SavedGameRequestStatus.Success){
			TimeSpan ts = game.TotalTimePlayed.Add(TimeSpan.FromSeconds(Time.time - m_playedTimeSaved));
			SaveGame(game, this.tempData, ts);
			this.tempData = null;
		}
		else{
			m_saveGameFile = null;
			
			m_savingFile = false;
			
			if(m_logging){
				Debug.Log("error happens : " + status.ToString());
			}
		}
	}
	
	/// <summary>
	/// Decodes the legacy slot data and reports the slot given by the listener instead of
	/// m_cloudKey.
	/// </summary>
	private void onLoadedDataBack(bool success, int slot, byte[] data){
		if(success){
			if(data != null){
				string readData = GetString(data);
				if(m_logging){
					Debug.Log("State Loaded Success! : " + readData);
				}
				m_onCloudReturn(success, slot, readData);
			}
			else{
				m_onCloudReturn(success, slot, null);
			}
		}
		else {
			if(m_logging){
				Debug.Log("State Loaded Fail!");
			}
			m_onCloudReturn(success, slot, null);
		}
		m_cloudKey = -1;
	}
	
	private void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
		if(m_logging){
			Debug.Log("SaveGameNow");
		}
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		builder = builder.WithUpdatedPlayedTime(totalPlaytime);

		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		// Stamped before the commit, so the next save counts played time from here even if this
		// commit fails.
		m_playedTimeSaved = Time.time;
		try{
			// If CommitUpdate throws, the save lock is cleared so later saves are not blocked;
			// otherwise OnSavedGameWritten clears it.
			savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
		}
		catch{
			m_savingFile = false;
		}
	}
	
	public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {

		m_savingFile = false;
		if(m_logging){
			if(game == null){
				Debug.Log("game Meta Data is null!");
			}
			else{
				Debug.Log("game Meta Data now is : " + game.IsOpen);
			}
			if(status == SavedGameRequestStatus.Success){
				Debug.Log("Save Game Success!");
			}
			else{
				Debug.Log("Save Game Fail: "+ status.ToString());
			}
		}
	}

	public void OpenSavedGame(string filename) {
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

		savedGameClient.OpenWithManualConflictResolution(
			filename,
			DataSource.ReadCacheOrNetwork,
			false,
			(resolver, original, originalData, unmerged, unmergedData) => {
			if (m_logging) {
				Debug.Log("Conflict get on Open!");
			}
			resolver.ChooseMetadata(original);
			},
			OnSavedGameOpened);
		// Starts a 20 second timer. OnSavedGameOpened cancels it; if the timer fires first,
		// onTimeOut reports failure for m_cloudKey.
		Invoke("onTimeOut", 20.0f);
	}
	
	private void onTimeOut(){
		if(m_logging){
			Debug.Log("on Time Out!");
		}
		m_onCloudReturn(false, m_cloudKey, null);
		m_cloudKey = -1;
	}
	
	private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
		// An open that comes after the timeout is dropped, since the timeout already reported failure.
		if(this.IsInvoking("onTimeOut")){
			this.CancelInvoke("onTimeOut");
		}
		else{
			return;
		}
		if (status == SavedGameRequestStatus.Success) {

			m_saveGameFile = game;
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
			// The open file is kept so that a later saveCloudData with the same key can commit
			// through it.
			savedGameClient.ReadBinaryData(m_saveGameFile, onReadDataDone);
		}
		else {
			m_saveGameFile = null;
			
			m_onCloudReturn(false, m_cloudKey, null);
			m_cloudKey = -1;
			if(m_logging){
				Debug.Log("error happens : " + status.ToString());
			}
		}
	}
	
	private void onReadDataDone(SavedGameRequestStatus status, byte[] data){
		if(status == SavedGameRequestStatus.Success){
			string readData = GetString(data);
			if(m_logging){
				Debug.Log("onReadDataDone: " + readData);
			}
			
			if(m_onCloudReturn != null){
				m_onCloudReturn(true, m_cloudKey, readData);
			}
			
			m_cloudKey = -1;
		}
		else {
			if(m_logging){
				Debug.Log("error happens : " + status.ToString());
			}
			if(m_onCloudReturn != null){
				m_onCloudReturn(false, m_cloudKey, null);
			}
		}
	}

	public void logout(){
		if(!m_runnable)
			return;
		// Clears account state and the attempt count so that the next unforced connect may try
		// again.
		PlayGamesPlatform.Instance.SignOut();
		
		m_userId = string.Empty;
		m_isSameAccount = false;
		m_saveGameFile = null;
		
		m_cloudKey = -1;
		m_loginAction = -1;
		
		PlayerPrefs.SetInt(SIGN_IN_ATTEMPT, 0);
	}
	
	private void onLoginResult(string _error){
        // Cleared first so that isSameAccount and getAccountName answer again and a reopened UI
        // call may start a new connect.
        m_authenticating = false;
        if(string.IsNullOrEmpty(_error))
        {
			if(m_loginAction == 1) {
				showDefaultLeaderBoardUI();
			}
			else if(m_loginAction == 2) {
				showLeaderBoardUI(m_leaderboardId);
			}
			else if(m_loginAction == 3) {
				showAchievementUI();
			}
        }
		if(m_loginCallback != null)
		{
			try {
				// The callback gets true only for an empty error, and it is dropped afterwards
				// even when it throws.
				m_loginCallback(string.IsNullOrEmpty(_error));
			}
			catch{
				Debug.LogWarning("Login Call back is Null: " + (m_loginCallback.Target != null));
			}
			m_loginCallback = null;
		}
	}
	
	private void onSubmitScore(string _data){
		// For "1|Submit Error!|board|1500" this gives failure, the message Submit Error!, id board
		// and score 1500.
		string [] values = _data.Split('|');
		bool isSuccess = (values[0] == "0");
		string message = values[1];
		string leaderBoardId = values[2];
		Int64 score = Int64.Parse(values[3]);
		if(m_logging){
			Debug.Log(String.Format("Submit {0} to {1} is {2} for reason {3}", score, leaderBoardId, isSuccess, message));
		}
		if(m_scoreCallback != null){
			m_scoreCallback(isSuccess, leaderBoardId, score);
		}
	}
	
	private void onSubmitAchievement(string _data){
		string [] values = _data.Split('|');
		bool isSuccess = (values[0] == "0");
		string message = values[1];
		string achievementId = values[2];
		if(m_logging){
			Debug.Log(String.Format("Report Achievement {0} : {1} - {2}", achievementId, isSuccess, message));
		}
		if(m_achievementCallback != null){
			m_achievementCallback(isSuccess, achievementId);
		}
	}
	
	private void onResetAchievement(bool _result){
		if(m_logging){
			Debug.Log("Reset Achievement: " + _result);
		}
	}
	
	private byte[] GetBytes(string str){
        // Copies the string's UTF-16 code units at two bytes each, so "ab" gives 4 bytes.
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }
    
    private string GetString(byte[] bytes){
    	try{
	        // An odd byte count makes BlockCopy overrun the char array and throw, and a null array
	        // throws too; both return null.
	        char[] chars = new char[bytes.Length / sizeof(char)];
	        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
	        return new string(chars);
    	}
    	catch{
			Debug.Log("error in GetString");
			return null;
    	}
    }
    
    /// <summary>
    /// Turns the legacy state-load interface into a delegate call; conflicts keep the local data
    /// and save results are ignored.
    /// </summary>
    public class StateLoadedListener : OnStateLoadedListener
	{
		public Action<bool, int, byte[]> m_callback;
		public void OnStateLoaded(bool success, int slot, byte[] data)
		{
			if(m_callback != null){
				m_callback(success, slot, data);
			}
		}

		public byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData)
		{
			return localData;
		}
		public void OnStateSaved(bool success, int key){
		}
	}
}
