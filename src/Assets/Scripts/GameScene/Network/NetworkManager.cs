/*
 * Runs online play as one scene-surviving singleton on Unity's legacy networking: the server side
 * is team 0, one accepted client is team 1, and any further connections are spectators. A player
 * either hosts or connects by hand through OnGUI windows, or uses random matching: the
 * AutoMatching coroutine scans the master server host list and connects or hosts. In both cases
 * the server answers each new connection's VerifyConnection RPC with AllowConnection,
 * AllowSpectate or DenyConnection. Team data, stage name, view IDs and onmyo settings are then
 * copied into BattleConfig through RPCs. The state value decides which window OnGUI draws and how
 * the disconnect callbacks recover. Ready flags and a counting semaphore hold both sides until
 * they can load the next level together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class NetworkManager : MonoBehaviour {
	/// <summary>
	/// Declaration order matters because the code compares ranges of states:
	/// SpectateReady..Spectating means spectator, ReadyForMatching and above means random matching,
	/// and AutoMatching..AutoMatchingAsServer keeps the matching loop running.
	/// </summary>
	public enum State {
		Ready,
		Connecting,
		Connected,
		SpectateReady,
		SpectateStart,
		Spectating,
		Disconnected,
		ReadyForMatching,
		AutoMatching,
		AutoMatchingAsClient,
		AutoMatchingAsServer,
		AutoMatchSucceeded,
		AutoMatchBattle,
	}
	/// <summary>
	/// VerifyConnection compares this against the connecting peer's VERSION and denies any
	/// mismatch. It is also part of GAME_TYPE_NAME, so the random-match host list only holds hosts
	/// of the same version.
	/// </summary>
	public const string VERSION = "2.0.0";
	private const string GAME_TYPE_NAME = "THB " + VERSION + " RND";
	private const int DEFAULT_REMORT_PORT = 10800;
	private const string DEFAULT_MASTERSERVER_IP = "203.0.113.10";
	private const int DEFAULT_MASTERSERVER_PORT = 25263;
	private const string DEFAULT_NATFACILITATOR_IP = "203.0.113.10";
	private const int DEFAULT_NATFACILITATOR_PORT = 25264;
	private const int SPECTATOR_SIZE_MAX = 10;
	/// <summary>
	/// These counts must match the named cases in SyncAllocatedViewID: seven server keys and six
	/// client keys. ExchangeViewID allocates exactly this many IDs per side.
	/// </summary>
	private const int SERVER_VIEW_ID_CAPACITY = 7;
	private const int CLIENT_VIEW_ID_CAPACITY = 6;
	private const float FADE_TIME = 0.2f;
	private const float HOSTLIST_REFRESH_INTERVAL = 5.0f;
	public State state { get; private set; }

	public GUISkin skin;

	public int remotePort = DEFAULT_REMORT_PORT;
	public string masterServerIP = DEFAULT_MASTERSERVER_IP;
	public int masterServerPort = DEFAULT_MASTERSERVER_PORT;
	public string natFacilitatorIP = DEFAULT_NATFACILITATOR_IP;
	public int natFacilitatorPort = DEFAULT_NATFACILITATOR_PORT;

	public AudioClip joinSE;
	
	/// <summary>
	/// GetRandomBattleScene picks a stage from this list when the random-match server starts a
	/// battle.
	/// </summary>
	private static readonly string[] battleScenes = {
		"Hakurei",
		"FoggyLake",
		"Koumakan",
		"Koumakan Hall",
		"Alice House",
		"Hakugyoku Stair",
		"Hakugyoku Ro",
		"Bamboo",
	};
	/// <summary>
	/// These are static, so the spectator settings edited in ConnectWindow are shared by every
	/// instance. When spectators are allowed, the server accepts 1 + spectatorSize connections.
	/// </summary>
	private static bool allowSpectator = false;
	private static int spectatorSize = 0;

	/// <summary>
	/// Each peer keeps both players' ready flags. A player sets its own flag locally and mirrors it
	/// to everyone else through the RPCs below, so spectators can show both flags.
	/// </summary>
	private bool serverReady = false;
	private bool clientReady = false;
	/// <summary>
	/// A client counts as ready as soon as it is connected. A server counts as ready only after
	/// VerifyConnection has accepted an opponent.
	/// </summary>
	public bool isReadyForMatch {
		get {
			return Network.isClient || (Network.isServer && !string.IsNullOrEmpty(authorizedPlayer));
		}
	}

	/// <summary>
	/// Holds the GUID of the single accepted opponent. OnPlayerDisconnected ignores every other
	/// player, and the kick button targets only this one.
	/// </summary>
	private string authorizedPlayer = string.Empty;
	private string serverPlayerName = string.Empty;
	private string clientPlayerName = string.Empty;

	/// <summary>
	/// Runs on the receiving peers. A flag of 1 means ready, and any other value clears the flag.
	/// </summary>
	[RPC]
	private void ServerIsReadyForStart(int flag) {
		serverReady = (flag == 1);
	}

	[RPC]
	private void ClientIsReadyForStart(int flag) {
		clientReady = (flag == 1);
	}

	/// <summary>
	/// Sets this peer's own flag and broadcasts it to all other peers, opponent and spectators
	/// alike. It does nothing when the peer is not connected.
	/// </summary>
	public void ImReadyForStart() {
		if (Network.isServer) {
			serverReady = true;
			networkView.RPC("ServerIsReadyForStart", RPCMode.Others, 1);
		} else if (Network.isClient) {
			clientReady = true;
			networkView.RPC("ClientIsReadyForStart", RPCMode.Others, 1);
		}
	}

	/// <summary>
	/// Used by the abort button in NoticeWindow to withdraw this peer's ready flag on every peer.
	/// </summary>
	private void CancelReadyState() {
		if (Network.isServer) {
			serverReady = false;
			networkView.RPC("ServerIsReadyForStart", RPCMode.Others, 0);
		} else if (Network.isClient) {
			clientReady = false;
			networkView.RPC("ClientIsReadyForStart", RPCMode.Others, 0);
		}
	}

	/// <summary>
	/// True when the peer is disconnected or its own ready flag is false, for example after
	/// CancelReadyState has run.
	/// </summary>
	public bool isReadyStateCanceled {
		get {
			return ((Network.peerType == NetworkPeerType.Disconnected)
				|| ((Network.isServer && serverReady == false) || (Network.isClient && clientReady == false)));
		}
	}

	/// <summary>
	/// The server's counter collects one signal from itself and one from each client. A client's
	/// counter only records its own signal until ReadySemaphore zeroes it. semaphoreTimer counts
	/// how long this peer has waited.
	/// </summary>
	private int semaphoreCounter = 0;
	private float semaphoreTimer = 0.0f;
	/// <summary>
	/// Increments the local counter. On a client it also increments the server's counter, so the
	/// server sees every peer's signal.
	/// </summary>
	public void SignalSemaphore() {
		SignalSemaphoreImpl();
		if (Network.isClient) {
			networkView.RPC("SignalSemaphoreImpl", RPCMode.Server);
		}
	}

	private void CancelSemaphore() {
		CancelSemaphoreImpl();
		if (Network.isClient) {
			networkView.RPC("CancelSemaphoreImpl", RPCMode.Server);
		}
	}

	/// <summary>
	/// Poll this each frame; it returns true while the peer must keep waiting. With a zero counter
	/// it returns false at once, so waiting without signalling first never blocks. The server
	/// releases once the counter reaches connections + 1, which counts the server itself: one
	/// opponent plus one spectator gives 2 + 1 = 3 signals. On release the server zeroes its
	/// counter and sends ReadySemaphore, so the clients' next call returns false.
	/// </summary>
	public bool WaitSemaphore() {
		if (semaphoreCounter > 0) {
			if (Network.isServer && semaphoreCounter >= Network.connections.Length + 1) {
				semaphoreCounter = 0;
				semaphoreTimer = noticeTimer = 0.0f;
				networkView.RPC("ReadySemaphore", RPCMode.Others);
				return false;
			} else {
				semaphoreTimer += Time.deltaTime;
				if (semaphoreTimer >= 1.0f) {
					// The dot count cycles 0..3 once per whole second of Time.time. The 99-second
					// notice is refreshed every call and hidden again when the wait ends, because
					// noticeTimer is then reset to 0.
					int i = Mathf.FloorToInt(Time.time) % 4;
					ShowNotice(99.0f, "他のプレイヤーを待っています" + new string('.', i));
				}
				return true;
			}
		} else {
			semaphoreTimer = noticeTimer = 0.0f;
			return false;
		}
	}

	[RPC]
	private void SignalSemaphoreImpl() {
		semaphoreCounter++;
	}

	/// <summary>
	/// Called by CancelSemaphore, which undoes this peer's earlier signal on itself and, for a
	/// client, on the server.
	/// </summary>
	[RPC]
	private void CancelSemaphoreImpl() {
		semaphoreCounter--;
	}

	[RPC]
	private void ReadySemaphore() {
		// Received from the server on release; it ends the wait in each client's WaitSemaphore.
		semaphoreCounter = 0;
	}

	public string GetRandomBattleScene() {
		// The integer Random.Range excludes its upper bound, so any of the eight names can be
		// picked and the index never goes out of range.
		return battleScenes[UnityEngine.Random.Range(0, battleScenes.Length)];
	}

	public void SetBattleScene(string levelName) {
		// AllBuffered runs the RPC locally as well and keeps it buffered, so spectators who join
		// later also receive the stage name. On the server, ClearViewIDTable removes this buffer.
		networkView.RPC("BroadcastBattleSceneName", RPCMode.AllBuffered, levelName);
	}

	[RPC]
	private void BroadcastBattleSceneName(string levelName) {
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.StageName = levelName;
	}

	public void ExchangeTeamData() {
		int teamID;
		// Spectators own no team and skip this step.
		if (State.SpectateReady <= state && state <= State.Spectating) {
			return;
		}
		if (Network.isServer) {
			teamID = 0;
		} else if (Network.isClient) {
			teamID = 1;
		} else {
			return;
		}
		BattleConfig battleConfig = BattleConfig.Instance;
		// GetTeamMembers must return at least six members here, because members[0]..members[5] are
		// read.
		CharStatus[] members = battleConfig.GetTeamMembers(teamID);
		// networkViewの仕様上、引数に配列を使えないのでバラす。
		networkView.RPC("SendTeamData", RPCMode.Others, teamID,
			members[0].charID.model, members[0].charID.status,
			members[1].charID.model, members[1].charID.status,
			members[2].charID.model, members[2].charID.status,
			members[3].charID.model, members[3].charID.status,
			members[4].charID.model, members[4].charID.status,
			members[5].charID.model, members[5].charID.status);
	}

	[RPC]
	private void SendTeamData(int teamID, int model1, int status1, int model2, int status2,
		int model3, int status3, int model4, int status4, int model5, int status5, int model6, int status6) {
		BattleConfig battleConfig = BattleConfig.Instance;
		// プレイヤー情報の取得。
		battleConfig.SetTeamMembers(teamID, new CharStatus[] {
			CharDBHolder.GetStatus(model1, status1),
			CharDBHolder.GetStatus(model2, status2),
			CharDBHolder.GetStatus(model3, status3),
			CharDBHolder.GetStatus(model4, status4),
			CharDBHolder.GetStatus(model5, status5),
			CharDBHolder.GetStatus(model6, status6),
		});
	}

	private void RequestTeamData() {
		// A spectator calls this on the server and passes its own NetworkPlayer, so the server can
		// answer it alone.
		networkView.RPC("RequestTeamDataImpl", RPCMode.Server, Network.player);
	}

	[RPC]
	private void RequestTeamDataImpl(NetworkPlayer requestedPlayer) {
		BattleConfig battleConfig = BattleConfig.Instance;
		// プレイヤー情報の送信。
		for (int teamID = 0; teamID < 2; teamID++) {
			CharStatus[] members = battleConfig.GetTeamMembers(teamID);
			networkView.RPC("SendTeamData", requestedPlayer, teamID,
				members[0].charID.model, members[0].charID.status,
				members[1].charID.model, members[1].charID.status,
				members[2].charID.model, members[2].charID.status,
				members[3].charID.model, members[3].charID.status,
				members[4].charID.model, members[4].charID.status,
				members[5].charID.model, members[5].charID.status);
		}
		networkView.RPC("TeamDataRecieved", requestedPlayer, BattleConfig.Instance.StageName);
	}

	[RPC]
	private void TeamDataRecieved(string levelName) {
		state = State.Spectating;
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.Mode = BattleConfig.BattleMode.NetworkMatching;
		battleConfig.StageName = levelName;
		SignalSemaphore();
		LoadLevel("Matching");
	}

	public void ExchangeOnmyoSetting(int teamID, OnmyoDama.Settings setting) {
		// A null setting sends nothing, so BattleConfig keeps whatever onmyo settings it already
		// had for that team.
		if (setting == null) return; // 陰陽玉なし
		networkView.RPC("ExchangeOnmyoSettingImpl", RPCMode.AllBuffered, teamID, setting.YIN, setting.YAN);
	}

	[RPC]
	private void ExchangeOnmyoSettingImpl(int teamID, int yin, int yan) {
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.SetOnmyoDama(teamID, new OnmyoDama.Settings() { YIN = yin, YAN = yan });
	}

	/// <summary>
	/// Runs on every peer, the sender included, because of AllBuffered. The key is chosen from the
	/// table's current size, so arrival order decides the name: the third server ID (Count 2)
	/// becomes "Party 2". IDs beyond the named cases are dropped.
	/// </summary>
	[RPC]
	private void SyncAllocatedViewID(int teamID, NetworkViewID newID) {
		if (teamID == 0) {
			switch (serverViewID.Count) {
			case 0:
				serverViewID.Add("GameManager", newID);
				break;
			case 1:
				serverViewID.Add("Party 1", newID);
				break;
			case 2:
				serverViewID.Add("Party 2", newID);
				break;
			case 3:
				serverViewID.Add("Party 3", newID);
				break;
			case 4:
				serverViewID.Add("Outpost 1", newID);
				break;
			case 5:
				serverViewID.Add("Homebase 2", newID);
				break;
			case 6:
				serverViewID.Add("Outpost 3", newID);
				break;
			default:
				break;
			}
		} else {
			switch (clientViewID.Count) {
			case 0:
				clientViewID.Add("Party 4", newID);
				break;
			case 1:
				clientViewID.Add("Party 5", newID);
				break;
			case 2:
				clientViewID.Add("Party 6", newID);
				break;
			case 3:
				clientViewID.Add("Outpost 4", newID);
				break;
			case 4:
				clientViewID.Add("Homebase 5", newID);
				break;
			case 5:
				clientViewID.Add("Outpost 6", newID);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Each player allocates its own block of IDs and broadcasts it buffered, so later spectators
	/// receive the same mapping. Spectators allocate none.
	/// </summary>
	public void ExchangeViewID() {
		if (State.SpectateReady <= state && state <= State.Spectating) {
			return;
		}
		if (Network.isServer) {
			for (int i = 0; i < SERVER_VIEW_ID_CAPACITY; i++) {
				networkView.RPC("SyncAllocatedViewID", RPCMode.AllBuffered, 0, Network.AllocateViewID());
			}
		} else if (Network.isClient) {
			for (int i = 0; i < CLIENT_VIEW_ID_CAPACITY; i++) {
				networkView.RPC("SyncAllocatedViewID", RPCMode.AllBuffered, 1, Network.AllocateViewID());
			}
		}
	}

	/// <summary>
	/// Looks in the server table first and then the client table. It throws KeyNotFoundException
	/// when neither table holds the key, for example before ExchangeViewID has run.
	/// </summary>
	public NetworkViewID RetrieveViewID(string key) {
		NetworkViewID id;
		if (serverViewID.TryGetValue(key, out id)) {
			return id;
		} else if (clientViewID.TryGetValue(key, out id)) {
			return id;
		} else {
			throw new KeyNotFoundException();
		}
	}
	
	/// <summary>
	/// Both tables are created in Awake with the capacities above and emptied by ClearViewIDTable.
	/// </summary>
	private Dictionary<string, NetworkViewID> serverViewID;
	private Dictionary<string, NetworkViewID> clientViewID;

	/// <summary>
	/// Only the surviving singleton sets this, so the network teardown in OnDestroy is skipped for
	/// duplicates destroyed in Awake.
	/// </summary>
	private bool isInitialized = false;

	/// <summary>
	/// The mask button is looked up by object name on Start and again on each level load. Windows
	/// call Hide(false) while they are open and Hide(true) when they close.
	/// </summary>
	private UIButton mask = null;
	private Rect windowRect;
	private Rect noticeRect;
	private float noticeTimer = 0.0f;

	/// <summary>
	/// hostData is the latest master-server host list. hostDataIndex is the next entry FindServer
	/// will try.
	/// </summary>
	private HostData[] hostData = null;
	private int hostDataIndex = 0;
	/// <summary>
	/// Set when InitializeServer fails during random matching. From then on AutoMatching only tries
	/// to join other hosts.
	/// </summary>
	private bool cantInitializeServer = false;
	
	private string alertMessage = string.Empty;

	private string noticeMessage = string.Empty;

	private string serverIP = string.Empty;
	private string serverPort = DEFAULT_REMORT_PORT.ToString();
	private string loginPassword = string.Empty;
	private string hostPassword = string.Empty;

	private string connectingMessage = string.Empty;

	/// <summary>
	/// currentServerGUID is the host being tried. ignoredGUID lists hosts FindServer skips after a
	/// failure. cooldown holds the seconds left before the list is scanned again after a full pass.
	/// </summary>
	private string currentServerGUID = string.Empty;
	private List<string> ignoredGUID = new List<string>();
	private float cooldown = 0.0f;

	/// <summary>
	/// On the server, every buffered RPC on this view is removed: team data, stage name, view IDs
	/// and onmyo settings. Later joiners therefore do not replay an old session. Both tables are
	/// cleared on every peer.
	/// </summary>
	private void ClearViewIDTable() {
		if (Network.isServer) {
			Network.RemoveRPCs(networkView.viewID);
		}
		serverViewID.Clear();
		clientViewID.Clear();
	}

	/// <summary>
	/// Resets all per-opponent session data. Callers that accept a new opponent must run it before
	/// setting authorizedPlayer, because it clears that field too.
	/// </summary>
	private void ClearLocalInfo() {
		authorizedPlayer = serverPlayerName = clientPlayerName = string.Empty;
		serverReady = clientReady = false;
		semaphoreCounter = 0;
		semaphoreTimer = noticeTimer = 0.0f;
		ClearViewIDTable();
	}

	/// <summary>
	/// A client closes its only connection, the one to the server. A server disconnects everyone.
	/// </summary>
	private static void LeaveFromServer() {
		if (Network.isClient && Network.connections.Length > 0) {
			Network.CloseConnection(Network.connections[0], true);
		} else if (Network.isServer) {
			Network.Disconnect();
		}
	}

	/// <summary>
	/// Fades to black over FADE_TIME, then hands over to LoadLevelCoroutine, which also waits for
	/// the fade to finish.
	/// </summary>
	private void LoadLevelFade(string levelName) {
		StartCoroutine(LoadLevelFadeCoroutine(levelName));
	}

	private IEnumerator LoadLevelFadeCoroutine(string levelName) {
		if (mask != null) {
			mask.Hide(false);
		}
		FadeManager.Fade(Color.black, FADE_TIME);
		yield return new WaitForSeconds(FADE_TIME);
		StartCoroutine(LoadLevelCoroutine(levelName));
	}

	public void LoadLevel(string levelName) {
		StartCoroutine(LoadLevelCoroutine(levelName));
	}

	private IEnumerator LoadLevelCoroutine(string levelName) {
		if (mask != null) {
			mask.Hide(false);
		}
		while (FadeManager.isFading) yield return null;

		// Sending and incoming message processing stay paused while the level loads, so RPCs meant
		// for the new level are not delivered to the old level's objects. The level prefix then
		// follows the new level index.
		Network.SetSendingEnabled(0, false);
		Network.isMessageQueueRunning = false;
		Application.LoadLevel(levelName);
		while (Application.isLoadingLevel) yield return null;
		Network.SetLevelPrefix(Application.loadedLevel);
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}

	/// <summary>
	/// A random-match battle ends by dropping the connection and returning to ReadyForMatching.
	/// Other modes keep the connection: spectators go back to SpectateReady with empty teams, ready
	/// flags and view IDs are cleared, and both sides return to DeckSelect.
	/// </summary>
	public void EndGame(GameManager.FinishState finishState) {
		BattleConfig.Instance.StageName = string.Empty;
		if (state == State.AutoMatchBattle) {
			state = State.ReadyForMatching;
			ClearLocalInfo();
			if (Network.isServer) {
				MasterServer.UnregisterHost();
			}
			LeaveFromServer();
		} else {
			if (state == State.Spectating) {
				state = State.SpectateReady;
				BattleConfig battleConfig = BattleConfig.Instance;
				battleConfig.SetTeamMembers(0, new CharStatus[0]);
				battleConfig.SetTeamMembers(1, new CharStatus[0]);
			}
			this.serverReady = this.clientReady = false;
			ClearViewIDTable();
			LoadLevel("DeckSelect");
		}
	}

	/// <summary>
	/// Splits "host:port" at the colon: "host:9000" gives "host" and 9000, while "host:x" or a bare
	/// "host" gives defaultPort.
	/// </summary>
	private void ParseIPAddress(string addr, int defaultPort, out string ip, out int port) {
		if (addr.Contains(":")) {
			string[] split = addr.Split(new char[]{':'});
			ip = split[0];
			port = int.TryParse(split[1], out port) ? port : defaultPort;
		} else {
			ip = addr;
			port = defaultPort;
		}
	}

	/// <summary>
	/// Enforces a single instance. FindObjectsOfType also returns this object, so the loop destroys
	/// this object only when another NetworkManager is found, leaving isInitialized false.
	/// </summary>
	private void Awake() {
		UnityEngine.Object[] _this = UnityEngine.Object.FindObjectsOfType(typeof(NetworkManager));
		foreach (UnityEngine.Object nm in _this) {
			if (!object.ReferenceEquals(nm, this)) {
				UnityEngine.Object.DestroyImmediate(gameObject);
				return;
			}
		}
		isInitialized = true;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		// A zero timeout drops any leftover connection at once before the state is reset.
		Network.Disconnect(0);
		state = State.Ready;
		serverViewID = new Dictionary<string, NetworkViewID>(SERVER_VIEW_ID_CAPACITY);
		clientViewID = new Dictionary<string, NetworkViewID>(CLIENT_VIEW_ID_CAPACITY);
		// Saved master server and NAT facilitator addresses override the defaults, and the
		// resulting values are pushed into MasterServer and Network.
		string masterServer = SaveData.GetMasterServerAddr();
		if (!string.IsNullOrEmpty(masterServer)) {
			ParseIPAddress(masterServer, DEFAULT_MASTERSERVER_PORT, out masterServerIP, out masterServerPort);
		} else {
			masterServerIP = DEFAULT_MASTERSERVER_IP;
			masterServerPort = DEFAULT_MASTERSERVER_PORT;
		}
		MasterServer.ipAddress = masterServerIP;
		MasterServer.port = masterServerPort;
		string natFacilitator = SaveData.GetNatFacilitatorAddr();
		if (!string.IsNullOrEmpty(natFacilitator)) {
			ParseIPAddress(natFacilitator, DEFAULT_NATFACILITATOR_PORT, out natFacilitatorIP, out natFacilitatorPort);
		} else {
			natFacilitatorIP = DEFAULT_NATFACILITATOR_IP;
			natFacilitatorPort = DEFAULT_NATFACILITATOR_PORT;
		}
		Network.natFacilitatorIP = natFacilitatorIP;
		Network.natFacilitatorPort = natFacilitatorPort;
		allowSpectator = SaveData.AllowSpectateByDefault;
	}

	private void Start() {
		serverIP = SaveData.GetLastConnectedIP();
		GameObject go = GameObject.Find("Mask");
		if (go) mask = go.GetComponent<UIButton>();
		// Host-list polling starts right away so ConnectWindow can show a player count. The
		// coroutine is started by name so StopCoroutine("RefreshHostList") can stop it.
		StartCoroutine("RefreshHostList");
	}

	private void OnLevelWasLoaded(int level) {
		GameObject go = GameObject.Find("Mask");
		if (go) mask = go.GetComponent<UIButton>();
	}

	/// <summary>
	/// Destroying this object is how the other code ends a session (Cancel, OK, connect failure).
	/// Only the real singleton unregisters its host and disconnects here.
	/// </summary>
	private void OnDestroy() {
		if (isInitialized) {
			MasterServer.ClearHostList();
			MasterServer.UnregisterHost();
			LeaveFromServer();
		}
	}

	/// <summary>
	/// time is in seconds; OnGUI counts it down with Time.deltaTime.
	/// </summary>
	public void ShowNotice(float time, string msg) {
		noticeTimer = time;
		noticeMessage = msg;
	}

	private void OnGUI() {
		GUI.skin = skin;

		// In the selection scenes, a connected player sees the opponent's status at the top right.
		// The ready text blinks, toggling every 2/3 second because of the factor 1.5.
		if (Application.loadedLevelName == "DeckSelect" || Application.loadedLevelName == "OnmyoSelect") {
			if (state == State.Connected) {
				if (Network.isServer && !string.IsNullOrEmpty(clientPlayerName)) {
					string readyMessage;
					if (clientReady) {
						if (Mathf.FloorToInt(Time.realtimeSinceStartup * 1.5f) % 2 == 0) {
							readyMessage = (clientPlayerName + "軍が待機中");
						} else {
							readyMessage = string.Empty;
						}
					} else {
						readyMessage = (clientPlayerName + "軍が接続中");
					}
					GUI.Label(new Rect(Screen.width - 200, 0, 200, 24), readyMessage, GUI.skin.box);
					// The server can kick the accepted opponent, but only while the server itself
					// is not ready.
					if (!serverReady) {
						if (GUI.Button(new Rect(Screen.width - 200 - 62, 2, 60, 20), "退出")) {
							(UnityEngine.Object.FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
							foreach (NetworkPlayer player in Network.connections) {
								if (player.guid == this.authorizedPlayer) {
									Network.CloseConnection(player, true);
									break;
								}
							}
						}
					}
				} else if (Network.isClient && !string.IsNullOrEmpty(serverPlayerName)) {
					string readyMessage;
					if (serverReady) {
						if (Mathf.FloorToInt(Time.realtimeSinceStartup * 1.5f) % 2 == 0) {
							readyMessage = (serverPlayerName + "軍が待機中");
						} else {
							readyMessage = string.Empty;
						}
					} else {
						readyMessage = (serverPlayerName + "軍が接続中");
					}
					GUI.Label(new Rect(Screen.width - 200, 0, 200, 24), readyMessage, GUI.skin.box);
				}
			}
		}

		// Windows are re-centred on every call. Their height comes from the previous layout pass,
		// because GUILayout.Window returns the resized rect.
		switch (state) {
		case State.Ready:
			windowRect.width = 360;
			windowRect.x = (Screen.width - windowRect.width) / 2;
			windowRect.y = (Screen.height - windowRect.height) / 2;
			windowRect = GUILayout.Window(0, windowRect, ConnectWindow, "通信対戦");
			break;
		case State.Connecting:
			windowRect.width = 300;
			windowRect.x = (Screen.width - windowRect.width) / 2;
			windowRect.y = (Screen.height - windowRect.height) / 2;
			windowRect = GUILayout.Window(0, windowRect, ConnectingWindow, "接続中");
			break;
		case State.SpectateReady:
			windowRect.width = 300;
			windowRect.x = (Screen.width - windowRect.width) / 2;
			windowRect.y = (Screen.height - windowRect.height) / 2;
			// When serverPlayerName is null this shows the promotion window, and otherwise the
			// spectator lobby.
			if (serverPlayerName == null) {
				windowRect = GUILayout.Window(0, windowRect, PromoteWindow, "交代中");
			} else {
				windowRect = GUILayout.Window(0, windowRect, SpectatorWindow, "観戦開始待ち");
			}
			break;
		case State.SpectateStart:
			if (mask != null) mask.Hide(false);
			if (serverPlayerName == null) {
				windowRect.width = 300;
				windowRect.x = (Screen.width - windowRect.width) / 2;
				windowRect.y = (Screen.height - windowRect.height) / 2;
				windowRect = GUILayout.Window(0, windowRect, PromoteWindow, "交代中");
			}
			break;
		case State.Spectating:
			if (serverPlayerName == null) {
				windowRect.width = 300;
				windowRect.x = (Screen.width - windowRect.width) / 2;
				windowRect.y = (Screen.height - windowRect.height) / 2;
				windowRect = GUILayout.Window(0, windowRect, PromoteWindow, "交代中");
			}
			break;
		case State.Disconnected:
			windowRect.width = 300;
			windowRect.x = (Screen.width - windowRect.width) / 2;
			windowRect.y = (Screen.height - windowRect.height) / 2;
			windowRect = GUILayout.Window(0, windowRect, DisconnectedWindow, "ネットワーク切断");
			break;
		case State.AutoMatching:
		case State.AutoMatchingAsClient:
		case State.AutoMatchingAsServer:
			windowRect.width = 300;
			windowRect.x = (Screen.width - windowRect.width) / 2;
			windowRect.y = (Screen.height - windowRect.height) / 2;
			windowRect = GUILayout.Window(0, windowRect, AutoMatchingWindow, "ランダムマッチング");
			break;
		// Polled on every OnGUI call. Once the semaphore releases, the state moves to
		// AutoMatchBattle, which draws nothing, and the matching level loads with a fade.
		case State.AutoMatchSucceeded: {
				if (mask != null) mask.Hide(false);
				if (!WaitSemaphore()) {
					state = State.AutoMatchBattle;
					LoadLevelFade("Matching");
				}
			}
			break;
		case State.AutoMatchBattle:
			break;
		default:
			// With no alert showing, the mask is hidden again whenever this peer is connected and
			// not yet ready.
			if (alertMessage.Length > 0) {
				windowRect.width = 300;
				windowRect.x = (Screen.width - windowRect.width) / 2;
				windowRect.y = (Screen.height - windowRect.height) / 2;
				windowRect = GUILayout.Window(0, windowRect, AlertWindow, string.Empty);
			} else if (mask != null
				&& !FadeManager.isFading && !mask.IsHidden()
				&& ((Network.isServer && serverReady == false) || (Network.isClient && clientReady == false))) {
				mask.Hide(true);
			}
			break;
		}

		// The notice uses window id 1 so it can sit at the bottom centre beside window 0. Its size
		// is fixed at 360x50 on first use.
		if (noticeTimer > 0.0f) {
			noticeTimer -= Time.deltaTime;
			if (noticeRect.width == 0.0f) {
				noticeRect.width = 360;
				noticeRect.height = 50;
			}
			noticeRect.x = (Screen.width - noticeRect.width) / 2;
			noticeRect.y = Screen.height - noticeRect.height - 8;
			GUILayout.Window(1, noticeRect, NoticeWindow, string.Empty);
		}
	}

	private void NoticeWindow(int id) {
		GUILayout.BeginHorizontal();
		GUILayout.Label(noticeMessage, GUILayout.Width(280));
		// The abort button appears only after ten seconds of waiting on the semaphore.
		if (semaphoreTimer >= 10.0f) {
			if (GUILayout.Button("中断")) {
				(FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
				// First withdraws this peer's semaphore signal and ready flag, then backs out
				// according to its role.
				CancelSemaphore();
				CancelReadyState();
				if (mask != null) mask.Hide(true);
				// A spectator leaves the server. A random matcher drops the session and returns to
				// ReadyForMatching.
				if (State.SpectateReady <= state && state <= State.Spectating) {
					state = State.Disconnected;
					alertMessage = "同期を中断しました。";
					LeaveFromServer();
				} else if (State.ReadyForMatching <= state) {
					state = State.ReadyForMatching;
					alertMessage = "同期を中断しました。";
					ClearLocalInfo();
					if (Network.isServer) {
						MasterServer.UnregisterHost();
					}
					LeaveFromServer();
				} else if (Network.peerType != NetworkPeerType.Disconnected) {
					if (Application.loadedLevelName == "DeckSelect") {
						// Do nothing.
					} else if (Network.isServer) {
						alertMessage = "同期を中断しました。";
						ClearLocalInfo();
						foreach (NetworkPlayer player in Network.connections) {
							Network.CloseConnection(player, true);
						}
					} else {
						state = State.Disconnected;
						alertMessage = "同期を中断しました。";
						LeaveFromServer();
					}
				} else {
					state = State.Disconnected;
					alertMessage = "サーバーから切断されました。";
					LoadLevel("TitleMenu");
				}
			}
		}
		GUILayout.EndHorizontal();
	}

	private void ConnectWindow(int id) {
		if (mask != null) mask.Hide(false);
		GUILayout.BeginVertical("box");
		GUILayout.BeginHorizontal();
		if (hostData != null) {
			// Counts each host plus its connected players: two hosts with 0 and 1 connections give
			// 3.
			int totalPlayers = 0;
			foreach (HostData data in hostData) {
				totalPlayers += data.connectedPlayers + 1;
			}
			GUILayout.Label("ランダムマッチング （" + (totalPlayers) + "人）");
		} else {
			GUILayout.Label("ランダムマッチング （取得中）");
		}
		// Only switches to ReadyForMatching and the deck scene; the search itself is done by the
		// AutoMatching coroutine.
		if (GUILayout.Button("出撃準備", GUILayout.Width(80))) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).DecideSE();
			windowRect.height = 120;
			StopCoroutine("RefreshHostList");
			state = State.ReadyForMatching;
			LoadLevelFade("DeckSelect");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();

		GUILayout.BeginVertical("box");
		GUILayout.Label("サーバーに接続する");
		GUILayout.BeginHorizontal();
		GUILayout.Label("IP:", GUILayout.Width(60));
		serverIP = GUILayout.TextField(serverIP);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("PASS:", GUILayout.Width(60));
		loginPassword = GUILayout.PasswordField(loginPassword, '*');
		if (GUILayout.Button("接続", GUILayout.Width(80))) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).DecideSE();
			windowRect.height = 120;
			StopCoroutine("RefreshHostList");
			string ip;
			int port;
			ParseIPAddress(serverIP, DEFAULT_REMORT_PORT, out ip, out port);
			// On failure the whole manager is destroyed. On success the state becomes Connecting,
			// the address is saved, and the rest of the window is skipped for this call.
			NetworkConnectionError error = Network.Connect(ip, port, loginPassword);
			if (error != NetworkConnectionError.NoError) {
				Debug.LogError(error);
				UnityEngine.Object.Destroy(gameObject);
				if (mask != null) mask.Hide(true);
			} else {
				state = State.Connecting;
				connectingMessage = "接続先[" + serverIP + "]を探しています";
				SaveData.SetLastConnectedIP(serverIP);
				SaveData.Save();
				return;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.BeginVertical("box");
		GUILayout.BeginHorizontal();
		GUILayout.Label("サーバーを建てる　　　　　UDP:");
		serverPort = GUILayout.TextField(serverPort, GUILayout.Width(80));
		// The port text is re-parsed on every GUI pass; empty or non-numeric input falls back to
		// the default port.
		if (string.IsNullOrEmpty(serverPort) || !int.TryParse(serverPort, out remotePort)) {
			remotePort = DEFAULT_REMORT_PORT;
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("PASS:", GUILayout.Width(60));
		hostPassword = GUILayout.PasswordField(hostPassword, '*');
		if (GUILayout.Button("開始", GUILayout.Width(80))) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).DecideSE();
			windowRect.height = 120;
			StopCoroutine("RefreshHostList");
			Network.incomingPassword = hostPassword;
			// One slot is for the opponent and the rest are for spectators.
			int maxConnections = allowSpectator ? 1 + spectatorSize : 1;
			NetworkConnectionError error = Network.InitializeServer(maxConnections, remotePort, SaveData.GetUseNatSetting());
			if (error != NetworkConnectionError.NoError) {
				Debug.LogError(error);
				UnityEngine.Object.Destroy(gameObject);
				if (mask != null) mask.Hide(true);
			} else {
				state = State.Connected;
				LoadLevelFade("DeckSelect");
				return;
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal("box");
		allowSpectator = GUILayout.Toggle(allowSpectator, "観戦を許可する");
		GUI.enabled = allowSpectator;
		string sSpectatorSize = spectatorSize.ToString();
		sSpectatorSize = GUILayout.TextField(sSpectatorSize, GUILayout.Width(40));
		// Empty or invalid input becomes 1, and the result is clamped to 1..SPECTATOR_SIZE_MAX, so
		// typing 25 gives 10.
		if (string.IsNullOrEmpty(sSpectatorSize) || !int.TryParse(sSpectatorSize, out spectatorSize)) {
			spectatorSize = 1;
		}
		spectatorSize = Mathf.Clamp(spectatorSize, 1, SPECTATOR_SIZE_MAX);
		GUILayout.Label("人迄");
		GUI.enabled = true;
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.Label("サーバ側は、ファイアウォール等がある場合は\nUDPポート" +
			remotePort + "番を解放する必要があります。");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("キャンセル", GUILayout.Width(80))) {
			(UnityEngine.Object.FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
			// Destroying the object runs OnDestroy, which ends any session.
			UnityEngine.Object.Destroy(gameObject);
			if (mask != null) mask.Hide(true);
		}
		GUILayout.EndHorizontal();
	}

	private void ConnectingWindow(int id) {
		if (mask != null) mask.Hide(false);
		int i = Mathf.FloorToInt(Time.time) % 4;
		string suffix = new string('.', i);
		GUILayout.Label(connectingMessage + suffix);
	}

	private void PromoteWindow(int id) {
		if (mask != null) mask.Hide(false);
		int i = Mathf.FloorToInt(Time.time) % 4;
		string suffix = new string('.', i);
		GUILayout.Label("先にいたプレイヤーが退出したので\n交代しています" + suffix);
	}

	/// <summary>
	/// The spectator lobby shows both ready flags. When both players are ready, the spectator moves
	/// to SpectateStart once, asks the server for team data and fades out. TeamDataRecieved then
	/// loads the match.
	/// </summary>
	private void SpectatorWindow(int id) {
		if (mask != null) mask.Hide(false);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Label((serverReady ? "o " : "x ") + serverPlayerName + "軍", "box", GUILayout.Width(100));
		GUILayout.FlexibleSpace();
		GUILayout.Label("vs", "box", GUILayout.Width(40));
		GUILayout.FlexibleSpace();
		GUILayout.Label((clientReady ? "o " : "x ") + clientPlayerName + "軍", "box", GUILayout.Width(100));
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("退出")) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
			LeaveFromServer();
		} else if (state < State.SpectateStart && serverReady && clientReady) {
			state = State.SpectateStart;
			RequestTeamData();
			FadeManager.Fade(Color.black, FADE_TIME);
		}
	}

	private void DisconnectedWindow(int id) {
		if (mask != null) mask.Hide(false);
		GUILayout.Label(alertMessage);
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK")) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
			UnityEngine.Object.Destroy(gameObject);
			if (mask != null) mask.Hide(true);
		}
	}

	private void AlertWindow(int id) {
		if (mask != null) mask.Hide(false);
		GUILayout.Label(alertMessage);
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK")) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).DecideSE();
			alertMessage = string.Empty;
			if (mask != null) mask.Hide(true);
		}
	}

	/// <summary>
	/// The player count skips this peer's own host entry.
	/// </summary>
	private void AutoMatchingWindow(int id) {
		if (mask != null) mask.Hide(false);
		int i = Mathf.FloorToInt(Time.time) % 4;
		string suffix = new string('.', i);
		switch (state) {
		case State.AutoMatching:
			GUILayout.Label("対戦相手を探しています" + suffix);
			break;
		case State.AutoMatchingAsClient:
			if (string.IsNullOrEmpty(connectingMessage)) {
				GUILayout.Label("対戦相手に接続しています" + suffix);
			} else {
				GUILayout.Label(connectingMessage + suffix);
			}
			break;
		case State.AutoMatchingAsServer:
			GUILayout.Label("対戦相手を待っています" + suffix);
			break;
		}
		if (hostData != null) {
			int players = 0;
			foreach (HostData data in hostData) {
				if (data.guid != Network.player.guid)
					players += data.connectedPlayers + 1;
			}
			GUILayout.Label("（" + players + "人がプレイ中）");
		} else {
			GUILayout.Label("（マスターサーバーに接続中）");
		}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("中断")) {
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).CancelSE();
			// Stopping all coroutines ends AutoMatching, RefreshHostList and any verification
			// timeout together. The ignore list is also cleared, so the next search starts fresh.
			StopAllCoroutines();
			ignoredGUID.Clear();
			switch (state) {
			case State.AutoMatching:
				state = State.ReadyForMatching;
				break;
			case State.AutoMatchingAsClient:
				state = State.ReadyForMatching;
				LeaveFromServer();
				break;
			case State.AutoMatchingAsServer:
				state = State.ReadyForMatching;
				MasterServer.UnregisterHost();
				LeaveFromServer();
				break;
			default:
				break;
			}
			if (mask != null) mask.Hide(true);
		}
	}

	/// <summary>
	/// During random matching, the state falls back to AutoMatching so the loop tries again.
	/// Failures tied to the host's availability or password move on to the next list entry, and any
	/// other error blacklists the host's GUID. With a manual connect, the error and address are
	/// shown in the disconnect window.
	/// </summary>
	private void OnFailedToConnect(NetworkConnectionError error) {
		if (state == State.AutoMatchingAsClient) {
			state = State.AutoMatching;
			switch (error) {
			case NetworkConnectionError.ConnectionFailed:
			case NetworkConnectionError.TooManyConnectedPlayers:
			case NetworkConnectionError.InvalidPassword:
				hostDataIndex++;
				break;
			default:
				if (!string.IsNullOrEmpty(currentServerGUID)) {
					ignoredGUID.Add(currentServerGUID);
				}
				break;
			}
			currentServerGUID = string.Empty;
			Debug.LogWarning(error);
		} else {
			state = State.Disconnected;
			switch (error) {
			case NetworkConnectionError.InvalidPassword:
				alertMessage = "パスワードが正しくありません。";
				break;
			case NetworkConnectionError.ConnectionFailed:
				alertMessage = "指定されたIPにサーバーが見つかりません。";
				break;
			case NetworkConnectionError.ConnectionBanned:
				alertMessage = "サーバーから接続を拒否されました。";
				break;
			case NetworkConnectionError.TooManyConnectedPlayers:
				alertMessage = "サーバーの同時接続数が限界です。";
				break;
			default:
				alertMessage = "サーバーに接続できませんでした。\n" + error;
				break;
			}
			alertMessage += "\n[" + serverIP + "]";
		}
	}

	/// <summary>
	/// A connection only counts once the server replies to VerifyConnection, so this starts the
	/// timed verification.
	/// </summary>
	private void OnConnectedToServer() {
		if (state == State.Connecting) {
			connectingMessage = "接続先の承認を待っています";
		} else if (state == State.AutoMatchingAsClient) {
			connectingMessage = "対戦相手の承認を待っています";
		}
		StartCoroutine("VerifyConnectionCoroutine");
	}

	/// <summary>
	/// The server sends this to one spectator when the opponent leaves. The spectator clears its
	/// teams and verifies again. Because the server has no accepted opponent at that point, the
	/// spectator is accepted as the new one.
	/// </summary>
	[RPC]
	private void PromoteToPlayer() {
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.SetTeamMembers(0, new CharStatus[0]);
		battleConfig.SetTeamMembers(1, new CharStatus[0]);
		ClearLocalInfo();
		StartCoroutine("VerifyConnectionCoroutine");
	}

	/// <summary>
	/// Sends version, own player and name to the server, then waits 20 seconds. AllowConnection,
	/// AllowSpectate and DenyConnection stop this coroutine, so reaching the code after the wait
	/// means a timeout: random matching blacklists the host, and a manual connect fails with an
	/// alert. Either way the connection is dropped.
	/// </summary>
	private IEnumerator VerifyConnectionCoroutine() {
		networkView.RPC("VerifyConnection", RPCMode.Server, VERSION, Network.player, SaveData.GetPlayerName());
		yield return new WaitForSeconds(20.0f);	// timeout時間 = 20秒

		if (state == State.AutoMatchingAsClient) {
			if (!string.IsNullOrEmpty(currentServerGUID)) {
				ignoredGUID.Add(currentServerGUID);
			}
			currentServerGUID = string.Empty;
			state = State.AutoMatching;
		} else {
			state = State.Disconnected;
			alertMessage = "サーバーとの交信に失敗しました。" +
				"時間をおいて再接続するか、" +
				"サーバーを再起動すると接続できる場合があります。";
		}
		connectingMessage = string.Empty;
		LeaveFromServer();
	}

	[RPC]
	private void VerifyConnection(string version, NetworkPlayer player, string playerName) {
		// Runs on the server. Connections are only accepted while the server is hosting or waiting
		// for a random match and is in DeckSelect.
		if ((state != State.Connected && state != State.AutoMatchingAsServer) || Application.loadedLevelName != "DeckSelect") {
			Network.CloseConnection(player, true);
		} else if (version == VERSION) {
			SoundManager.PlaySEIfExists(joinSE);
			// The first verified peer becomes the opponent. The server sends it AllowConnection
			// and sends every other connection the new names.
			if (string.IsNullOrEmpty(authorizedPlayer)) {
				ClearLocalInfo();
				authorizedPlayer = player.guid;
				this.serverPlayerName = SaveData.GetPlayerName();
				this.clientPlayerName = playerName;
				BattleConfig battleConfig = BattleConfig.Instance;
				battleConfig.StageName = string.Empty;
				battleConfig.SetOwnerTeam(0);
				battleConfig.SetTeamName(0, this.serverPlayerName, true);
				battleConfig.SetTeamName(1, this.clientPlayerName, true);
				foreach (NetworkPlayer netPlayer in Network.connections) {
					if (netPlayer == player) {
						networkView.RPC("AllowConnection", netPlayer, this.serverPlayerName);
					} else {
						networkView.RPC("UpdateSpectator", netPlayer, this.serverPlayerName, this.clientPlayerName);
					}
				}
			} else {
				// Later verified peers become spectators and receive the current names and ready
				// flags.
				networkView.RPC("AllowSpectate", player,
					this.serverReady, this.serverPlayerName, this.clientReady, this.clientPlayerName);
				ShowNotice(5.0f, playerName + "軍が観戦しています");
				return;
			}
			// For a random match the server starts the battle at once: it picks the stage, sends
			// its team, marks itself ready and joins the semaphore. OnGUI then waits in
			// AutoMatchSucceeded.
			if (state == State.AutoMatchingAsServer) {
				state = State.AutoMatchSucceeded;
				SetBattleScene(GetRandomBattleScene());
				ExchangeTeamData();
				ImReadyForStart();
				SignalSemaphore();
			} else {
				ShowNotice(5.0f, playerName + "軍が接続しました");
			}
		} else {
			networkView.RPC("DenyConnection", player, VERSION);
			Network.CloseConnection(player, true);
		}
	}

	/// <summary>
	/// Runs on the accepted client and cancels the verification timeout. In random matching it
	/// starts the same sequence as the server, except the stage, which the server sends buffered.
	/// Otherwise it enters the manual lobby.
	/// </summary>
	[RPC]
	private void AllowConnection(string serverName) {
		StopCoroutine("VerifyConnectionCoroutine");
		this.connectingMessage = string.Empty;
		this.serverPlayerName = serverName;
		this.clientPlayerName = SaveData.GetPlayerName();
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.StageName = string.Empty;
		battleConfig.SetOwnerTeam(1);
		battleConfig.SetTeamName(0, this.serverPlayerName, true);
		battleConfig.SetTeamName(1, this.clientPlayerName, true);
		SoundManager.PlaySEIfExists(joinSE);
		if (state == State.AutoMatchingAsClient) {
			state = State.AutoMatchSucceeded;
			ExchangeTeamData();
			ImReadyForStart();
			SignalSemaphore();
		} else {
			state = State.Connected;
			ShowNotice(5.0f, serverName + "軍のサーバーに接続しました");
			LoadLevelFade("DeckSelect");
		}
	}

	[RPC]
	private void AllowSpectate(bool serverIsReady, string serverName, bool clientIsReady, string clientName) {
		StopCoroutine("VerifyConnectionCoroutine");
		this.connectingMessage = string.Empty;
		this.serverReady = serverIsReady;
		this.serverPlayerName = serverName;
		this.clientReady = clientIsReady;
		this.clientPlayerName = clientName;
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.StageName = string.Empty;
		battleConfig.SetOwnerTeam(1);
		battleConfig.SetTeamName(0, this.serverPlayerName, true);
		battleConfig.SetTeamName(1, this.clientPlayerName, true);
		SoundManager.PlaySEIfExists(joinSE);
		state = State.SpectateReady;
		ShowNotice(5.0f, serverName + "軍のサーバーを観戦します");
		LoadLevelFade("DeckSelect");
	}

	[RPC]
	private void UpdateSpectator(string serverName, string clientName) {
		this.serverPlayerName = serverName;
		this.clientPlayerName = clientName;
		BattleConfig battleConfig = BattleConfig.Instance;
		battleConfig.SetTeamName(0, this.serverPlayerName, true);
		battleConfig.SetTeamName(1, this.clientPlayerName, true);
	}

	[RPC]
	private void DenyConnection(string version) {
		StopCoroutine("VerifyConnectionCoroutine");
		alertMessage = "バージョンが一致していません。\nサーバー:" + version + "\nローカル:" + VERSION;
		connectingMessage = string.Empty;
		if (state == State.AutoMatchingAsClient) {
			if (!string.IsNullOrEmpty(currentServerGUID)) {
				ignoredGUID.Add(currentServerGUID);
			}
			currentServerGUID = string.Empty;
			state = State.AutoMatching;
		} else {
			state = State.Disconnected;
			LeaveFromServer();
		}
	}

	private void OnPlayerConnected(NetworkPlayer player) {
		// Connections arriving while the server is not accepting players are closed immediately.
		if (state != State.Connected && state != State.AutoMatchingAsServer) {
			Network.CloseConnection(player, true);
		}
	}

	private void OnPlayerDisconnected(NetworkPlayer player) {
		// Only the accepted opponent's departure matters; spectators leaving are ignored.
		if (player.guid != authorizedPlayer) return;

		// The alert is shown only in manual states and in AutoMatchBattle, that is, not while a
		// random match is still being set up.
		if (state < State.ReadyForMatching || State.AutoMatchSucceeded < state) {
			if (!string.IsNullOrEmpty(clientPlayerName) && string.IsNullOrEmpty(alertMessage)) {
				alertMessage = clientPlayerName + "軍が退出しました。";
			}
		}
		ClearLocalInfo();
		// A random-match host stops hosting and returns to ReadyForMatching. A manual host keeps
		// the session and promotes the first remaining connection to opponent.
		if (state >= State.ReadyForMatching) {
			state = State.ReadyForMatching;
			MasterServer.UnregisterHost();
			LeaveFromServer();
		} else {
			state = State.Connected;
			foreach (NetworkPlayer spectator in Network.connections) {
				if (spectator != player) {
					networkView.RPC("PromoteToPlayer", spectator);
					break;
				}
			}
		}
		if (Application.loadedLevelName != "DeckSelect") {
			LoadLevel("DeckSelect");
		}
	}

	/// <summary>
	/// Runs on a client that loses the server, and also on a server after Network.Disconnect. The
	/// state chooses the recovery.
	/// </summary>
	private void OnDisconnectedFromServer(NetworkDisconnection error) {
		ClearLocalInfo();
		switch (state) {
		case State.AutoMatching:
			break;
		// Failing to join during matching blacklists that host; AutoMatching keeps searching.
		case State.AutoMatchingAsClient:
			state = State.AutoMatching;
			StopCoroutine("VerifyConnectionCoroutine");
			if (!string.IsNullOrEmpty(currentServerGUID)) {
				ignoredGUID.Add(currentServerGUID);
			}
			break;
		case State.AutoMatchSucceeded:
		case State.AutoMatchBattle:
			if (string.IsNullOrEmpty(alertMessage)) {
				alertMessage = "サーバーとの接続が切れました。";
			}
			// Random-match states that had a session show the alert and then share the return to
			// ReadyForMatching.
			goto case State.ReadyForMatching;
		case State.ReadyForMatching:
		case State.AutoMatchingAsServer:
			state = State.ReadyForMatching;
			if (Application.loadedLevelName != "DeckSelect") {
				LoadLevel("DeckSelect");
			}
			break;
		// All other states end in the disconnect window and return to the title menu. The alert is
		// kept if one was already set.
		default:
			state = State.Disconnected;
			if (string.IsNullOrEmpty(alertMessage)) {
				switch (error) {
				case NetworkDisconnection.Disconnected:
					alertMessage = "サーバーから退出しました。";
					break;
				case NetworkDisconnection.LostConnection:
					alertMessage = "サーバーとの接続が切れました。";
					break;
				default:
					break;
				}
			}
			if (Application.loadedLevelName != "TitleMenu") {
				LoadLevel("TitleMenu");
			}
			break;
		}
		currentServerGUID = string.Empty;
	}
	
	/// <summary>
	/// This is static, so every instance shares the request throttle. elapsedTime measures real
	/// time since the last host-list request.
	/// </summary>
	private static float lastRefreshTime = 0.0f;
	private float elapsedTime {
		get { return Time.realtimeSinceStartup - lastRefreshTime; }
	}

	/// <summary>
	/// Requests the host list at most once every HOSTLIST_REFRESH_INTERVAL seconds. Results arrive
	/// later through OnMasterServerEvent.
	/// </summary>
	private IEnumerator RefreshHostList() {
		hostData = null;
		hostDataIndex = 0;
		MasterServer.ClearHostList();
		while (true) {
			while (elapsedTime < HOSTLIST_REFRESH_INTERVAL) {
				yield return null;
			}
			lastRefreshTime = Time.realtimeSinceStartup;
			MasterServer.RequestHostList(GAME_TYPE_NAME);
		}
	}
	
	private void OnMasterServerEvent(MasterServerEvent mse) {
		switch (mse) {
		case MasterServerEvent.HostListReceived:
			hostData = MasterServer.PollHostList();
			// The list may shrink between refreshes, so an out-of-range index restarts at the
			// first entry.
			if (hostDataIndex >= hostData.Length) {
				hostDataIndex = 0;
			}
			MasterServer.ClearHostList();
			break;
		case MasterServerEvent.RegistrationSucceeded:
			break;
		// Any other event, such as a failed registration, ends hosting and returns to
		// ReadyForMatching with an alert.
		default:
			Debug.LogWarning("AutoMatching: Failed to register host - " + mse);
			state = State.ReadyForMatching;
			alertMessage = "マスターサーバーの更新に失敗しました。";
			LeaveFromServer();
			break;
		}
	}

	private void OnServerInitialized() {
		if (state == State.AutoMatchingAsServer) {
			// The host's random password is registered as the comment, which FindServer passes to
			// Network.Connect when joining.
			MasterServer.RegisterHost(GAME_TYPE_NAME, SaveData.GetPlayerName() + "軍", Network.incomingPassword);
		}
	}

	/// <summary>
	/// Waits for the first host list, or one refresh interval, then runs each frame while the state
	/// stays in the matching range. The loop ends on success (AutoMatchSucceeded) or when aborted.
	/// </summary>
	public IEnumerator AutoMatching() {
		state = State.AutoMatching;
		StartCoroutine("RefreshHostList");
		while (hostData == null && elapsedTime < HOSTLIST_REFRESH_INTERVAL) {
			// 閲覧情報の取得
			yield return null;
		}
		while (State.AutoMatching <= state && state <= State.AutoMatchingAsServer) {
			if (state == State.AutoMatchingAsClient) {
				// 接続済みであればコネクション確立を待つ
				yield return null;
				continue;
			}
			// FindServer also runs while this peer is hosting, so a waiting host that finds
			// another open host leaves its own and joins that one. A password built from clock
			// ticks keeps the host closed to anyone who did not read it from the master server.
			if (!FindServer() && state != State.AutoMatchingAsServer && !cantInitializeServer) {
				state = State.AutoMatchingAsServer;
				DateTime now = DateTime.Now;
				Network.incomingPassword = now.Ticks.ToString();
				NetworkConnectionError error = Network.InitializeServer(1, remotePort, SaveData.GetUseNatSetting());
				if (error != NetworkConnectionError.NoError) {
					Debug.LogWarning("AutoMatching: Failed to initialize server - " + error);
					state = State.AutoMatching;
					cantInitializeServer = true;
				}
			}
			yield return null;
		}
		StopCoroutine("RefreshHostList");
	}

	/// <summary>
	/// While there is no list or the cooldown is running, it counts the cooldown down and returns
	/// false. Otherwise it scans from hostDataIndex and skips hosts with two or more players, this
	/// peer's own host and ignored GUIDs. The first host it can connect to stops the scan with a
	/// true result.
	/// </summary>
	private bool FindServer() {
		if (!(hostData != null && cooldown <= 0.0f)) {
			cooldown -= Time.deltaTime;
			return false;
		}
		while (hostDataIndex < hostData.Length) {
			HostData data = hostData[hostDataIndex];
			if (data.connectedPlayers >= 2) {
				// 対戦中のサーバー放置
			} else if (data.guid == Network.player.guid) {
				// 自分
			} else if (ignoredGUID.Contains(data.guid)) {
				// 問題が発生したためにスキップするGUID
			} else {
				if (state == State.AutoMatchingAsServer) {
					state = State.AutoMatching;
					MasterServer.UnregisterHost();
					LeaveFromServer();
				}
				state = State.AutoMatchingAsClient;
				// If Connect fails immediately, the host is blacklisted and the scan moves on to
				// the next entry.
				NetworkConnectionError error = Network.Connect(data, data.comment);
				if (error != NetworkConnectionError.NoError) {
					Debug.LogWarning("AutoMatching: Failed to connect as client @ " + data.ip);
					state = State.AutoMatching;
					ignoredGUID.Add(data.guid);
				} else {
					currentServerGUID = data.guid;
					return true;
				}
			}
			hostDataIndex++;
		}
		// After a full pass with no host found, the scan restarts at the first entry after a
		// 5-second cooldown. During that time AutoMatching may start hosting instead.
		hostDataIndex = 0;
		cooldown = 5.0f;
		return false;
	}
}
