/*
 * Wraps Unity's legacy networking and master server in a singleton created on first use, and
 * tracks a connection state machine. Init must run first: it disconnects, downloads a two-line
 * text file giving the master server and NAT facilitator as host:port, and fills in a bot host
 * entry. A host calls ConnectServer and then CreateGame, moving through ServerInitializing and
 * ServerAdvertizing to InLobby when OnMasterServerEvent reports a successful registration. A
 * client calls Refresh, reads ListGames and passes an entry to ConnectClient; choosing the bot
 * entry sets PlayVSBot instead of opening a connection.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;

public class MultiPlayer
{
  	public enum State {
    	None, ServerInitializing, ClientConnecting, 
    	ServerAdvertizing, InLobby, Loading, InGame, GameOver, Error, MasterError
  	}
  
  	private MultiPlayer() {}
  	
  	private static MultiPlayer _instance = null;
	/// <summary>
	/// Created on first access; the private constructor leaves Instance as the only way to get an
	/// object.
	/// </summary>
	public static MultiPlayer Instance {
		get {
			_instance = _instance ?? new MultiPlayer();
			return _instance;
		}
	}
	
	/// <summary>
	/// Milliseconds, as HttpWebRequest.Timeout expects, for the address download in Init.
	/// </summary>
	const int _timeoutForRequest = 5000;
    /// <summary>
    /// ListGames appends the bot entry only while fewer hosts than this are listed.
    /// </summary>
    const int _maxPlayersWhithBot = 5;
    /// <summary>
    /// Used both to register and to request hosts, so the list only holds games registered under
    /// this type.
    /// </summary>
    const string GAME_TYPE_NAME = "PRIREREN";
	
	private State _state;
	private string _errorMessage;
	private bool _hasClient;
	private bool _testRetreat;
	private bool _advertize = true;
	private bool _stopGame;
	private bool _playVSBot;
	private bool _isRunning;
	private bool _validRetreat;
	
	/// <summary>
	/// Filled in by Init and offered through ListGames; ConnectClient tells it apart from real
	/// hosts by its comment prefix.
	/// </summary>
	private HostData _bot = new HostData();
	
	private bool _wasClient;
	public bool WasClient{get{return _wasClient;}}
	
	private bool _wasServer;
	public bool WasServer{get{return _wasServer;}}
	
  	public State CurrentState {
	    get {
	      return _state;
	    }
	    set {
	      	// Logs only real transitions; assigning the same state again is silent.
	      	if (_state != value) {
	        	Debug.Log(_state + " -> " + value.ToString());
	      	}
	      	_state = value;
	    }
  	}

	public bool Advertize {
		get {return _advertize;}
	}
	
  	public string ErrorMessage {
    	get { return _errorMessage; }
  	}
  	
  	public HostData[] ListGames {
		get {
			HostData[] games = MasterServer.PollHostList();
			// With 3 hosts the array gets 4 slots and the bot goes in index 3; with 5 or more
			// hosts it matches the host count and no bot is added. PollHostList returns the latest
			// list received after Refresh.
			HostData[] gamesWithBot = new HostData[games.Length+(games.Length < _maxPlayersWhithBot?1:0)];
			int cpt = 0;
			for(cpt = 0; cpt < games.Length; ++cpt)
				gamesWithBot[cpt] = games[cpt];
			if(cpt < _maxPlayersWhithBot)gamesWithBot[cpt] = _bot;
			return gamesWithBot;
		}
	}

	public bool HasClient {
   		get { return _hasClient; }
   		set { _hasClient = value; }
	}
	
	public bool TestRetreat {
    	get {return _testRetreat;}
    	set {_testRetreat = value;}
  	}
	
	public bool ValidRetreat {
		get { return _validRetreat; }
		set { _validRetreat = value; }
	}
	
	public bool StopGame {
    	get {return _stopGame;}
    	set {_stopGame = value;}
  	}
  	
  	public bool PlayVSBot {
    	get {return _playVSBot;}
    	set {
			_playVSBot = value;
		}
  	}
  	
  	public bool IsRunning {
    	get {return _isRunning;}
    	set {_isRunning = value;}
  	}
  	
  	public void Init() {
    	CurrentState = State.None;

    	_testRetreat = false;
		_hasClient = false;
		_advertize = true;
		_validRetreat = false;
		_playVSBot = false;
		_wasServer = false;
		_wasClient = false;
		
		{
	    	try 
			{
				// Drops any previous session before the master server and facilitator are
				// re-pointed.
				Network.Disconnect();
				
				var masterServerAddressRequest = (HttpWebRequest) WebRequest.Create("http://www.masterserver.example/PRIRERENMasterServer3.txt");
				masterServerAddressRequest.Timeout = _timeoutForRequest;
				var response = (HttpWebResponse) masterServerAddressRequest.GetResponse();
				
				Debug.Log("Getting "+ masterServerAddressRequest.Address);
				Debug.Log(response.StatusCode);

	      		Stream stream = response.GetResponseStream();
	      		StreamReader reader = new StreamReader(stream);
	      		
	     		// The first line is the master server host, optionally followed by :port; e.g.
	     		// "host:1234" gives address host and port 1234, while a bare host falls back to
	     		// 23466.
	     		string addrPort = reader.ReadLine();
	      		Debug.Log("MasterServer: " + addrPort);
	      		string[] addrPortSplit = addrPort.Split(new char[]{ ':' });
	
	      		MasterServer.dedicatedServer = false;
	      		MasterServer.ipAddress = addrPortSplit[0];
	      		MasterServer.port = (addrPortSplit.Length > 1?
	        		int.Parse(addrPortSplit[1]): 23466);
				
				// The second line has the same form for the NAT facilitator, defaulting to port
				// 50005.
				addrPort = reader.ReadLine();
	      		Debug.Log("NatFacilitator: " + addrPort);
	      		addrPortSplit = addrPort.Split(new char[]{ ':' });
	
	      		Network.natFacilitatorIP = addrPortSplit[0];
	      		Network.natFacilitatorPort = (addrPortSplit.Length > 1?
	        		int.Parse(addrPortSplit[1]): 50005);
				
				_bot.comment = "BOT_b0t0";
				_bot.connectedPlayers = 1;
				_bot.gameName = "Marcellus";
	    	} 
			catch (Exception) 
			{
				// Any failure above, from a timeout to a missing line or a bad port number, ends
				// in MasterError.
				Debug.Log("State set to error");
	      		CurrentState = State.MasterError;
	    	}
		}
  	}
  	
  	public void Disconnect() {
		_playVSBot = false;
    	Network.Disconnect();
  	}
  	
  	public void Refresh() {
    	MasterServer.RequestHostList(GAME_TYPE_NAME);
  	}
	public void ConnectServer() 
	{
    	CurrentState = State.ServerInitializing;
    	// NAT punch-through is requested only when the machine has no public address.
    	bool useNat = !Network.HavePublicAddress();
		Debug.Log("useNat is " + useNat);
    	// Accepts one incoming connection on port 23672.
    	Network.InitializeServer(1, 23672, useNat);
		_wasClient = false;
		_wasServer = true;
  	}

  	public void ConnectClient(HostData game) {
  		// An entry whose comment starts with "BOT" is the bot entry: no connection is made and
  		// neither WasClient nor WasServer is set.
  		if(game.comment.Substring(0,3) == "BOT")
		{
			_playVSBot = true;
			_wasClient = false;
			_wasServer = false;
		}else{
	    	CurrentState = State.ClientConnecting;
	    	Network.Connect(game.guid);
			_wasClient = true;
			_wasServer = false;
		}
  	}
  	
  	public void OnMasterServerEvent(MasterServerEvent e)
	{
    	Debug.Log("MasterServerEvent: " + e);
	    switch (e) 
		{
	      	case MasterServerEvent.RegistrationFailedGameName:
	        	// Stores the enum's type name, which is the same text for all three failure
	        	// events.
	        	_errorMessage = e.GetType().Name;
	        	CurrentState = State.Error;
	        	break;
	      	
	        case MasterServerEvent.RegistrationFailedGameType:
	        	_errorMessage = e.GetType().Name;
	        	CurrentState = State.Error;
	        	break;
	        
	        case MasterServerEvent.RegistrationFailedNoServer:
	        	_errorMessage = e.GetType().Name;
	        	CurrentState = State.Error;
	        	break;
	        
	        case MasterServerEvent.RegistrationSucceeded:
	        	// Only a server that went through CreateGame moves on to the lobby; in any other
	        	// state this event is ignored.
	        	if (CurrentState == State.ServerAdvertizing) 
				{
	          		CurrentState = State.InLobby;
	        	}
	        	break;
	      
	      	case MasterServerEvent.HostListReceived:
		  		// Handled outside Event
        		break;
    	}
  	}
  	
  	public void CreateGame(string comment)
	{
    	// Falls back to a fixed name when no profile name is set.
    	string gameName = PRIREREN.SaveManager.Instance.GetProfileName() ?? "NetworkDebug";
    	MasterServer.RegisterHost(GAME_TYPE_NAME, gameName, comment);
    	CurrentState = State.ServerAdvertizing;
  	}
	
	public void ResetServerClientRegistrations()
	{
		_wasServer = false;
		_wasClient = false;
	}

}
