/*
 * Keeps one static XTcpClient that every instance shares, sets it up, and connects it to
 * ConnectionIp:ConnectionPort in _init. After that, the static FixedUpdate polls the client and
 * passes each received MessageData to the AddEventListener subscribers. Send turns a command and a
 * string into bytes with MessageParse.Parse and writes them to the client. Two coroutines check
 * whether the network can be reached and set IsConnect.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Net.Sockets;

public class SocketManage : MonoBehaviour {

	#region ATTRIBUTES
	private static XTcpClient _mClient; 		//Client instance
	private System.Action _mConnectSuccessCallBack;
	private static bool _mBWarnLostConnect = false;

	public static SocketManage Instancle;
	#endregion


	#region PROPERTIES
	/// <summary>
	/// Message Event
	/// </summary>
	public static event EventHandle AddEventListener;
	public delegate void EventHandle(MessageData msg);
	#endregion

	#region ACCESSORIES
	public bool IsConnect = false;
	public string ConnectionIp = "203.0.113.10";
	public int ConnectionPort = 11009;

	/// <summary>
	/// Must be started as a coroutine. IsConnect ends up true only if the ping finished within
	/// about 2 seconds with a non-negative time.
	/// </summary>
	public IEnumerator CheckConnectionToMasterServer() {
		
		// Test connection to the master server
		Ping pingMasterServer = new Ping(ConnectionIp);
		Debug.Log(pingMasterServer.ip);
		
		// Wait until ping is done, alternatively timeout after 2 seconds
		float startTime = Time.time;
		// Polls every 0.1 s for at most 2 s; a ping still pending then, or failed, counts as no connection.
		while (!pingMasterServer.isDone && Time.time < startTime + 2.0f) {
			yield return new WaitForSeconds(0.1f);
		}
		
		IsConnect = pingMasterServer.isDone && pingMasterServer.time >= 0;
		Debug.Log(IsConnect ? "Co Connect" : "Không có kết nối mạng, vui lòng kiểm tra đường truyền");
	}

	/// <summary>
	/// Coroutine that waits for the web request to finish and hides the loading overlay if it is
	/// showing. It then sets IsConnect from whether the request reported an error. On an error it
	/// shows a native message, and closing that message logs out through OnMessageClose.
	/// </summary>
	public IEnumerator CheckForInternetConnection(){
		WWW www = new WWW("http://www.google.com");
		yield return www;


		if(Loading.Instancle.IsShow){
			Loading.Instancle.HideLoading();
				}

		if (www.error == null)
		{
			IsConnect = true;
			Debug.Log("WWW Ok!: " + www.size);
		}
		else {
			Debug.Log("WWW Error: "+ www.error);
			IsConnect = false;
			
			Debug.Log(IsConnect ? "Co Connect" : "Không có kết nối mạng, vui lòng kiểm tra đường truyền");
			MobileNativeMessage msg = new MobileNativeMessage("Error network", "Please check your network agian!");
			msg.OnComplete+=OnMessageClose;
				}
	}	


	void OnMessageClose ()
	{
		ButtonHandler.Instancle.LogoutOnClick();
	}

	/// <summary>
	/// Each call makes a new client and replaces the static one, attaching this instance's handlers
	/// before connecting. ReInit only repeats this call, and Instancle ends up pointing at the last
	/// instance initialised.
	/// </summary>
	public void _init()
	{
		Instancle = this;
		_mClient = new XTcpClient();
		_mClient.OnConnected += HandleM_ClientOnConnected;
		_mClient.OnDisconnected += HandleM_ClientOnDisconnected;
		_mClient.OnError += HandleM_ClientOnError;
		Connect();

				
	
	}

	
	void HandleM_ClientOnError (object sender, DSCClientErrorEventArgs e)
	{
	
				Debug.LogWarning("::OnError");
			
	}

	void HandleM_ClientOnDisconnected (object sender, DSCClientConnectedEventArgs e)
	{
				Debug.LogWarning("::OnDisconnected");
				

		
	}

	void HandleM_ClientOnConnected (object sender, DSCClientConnectedEventArgs e)
	{
				Debug.LogWarning("::OnConnected");
				
			
				// The callback stored by Connect(callback) runs at most once because it is cleared
				// after use. If the connected event arrives while Connected is false, the flag is
				// set so the next FixedUpdate call handles the lost connection instead.
				if(Connected){
						if(_mConnectSuccessCallBack!=null){
								_mConnectSuccessCallBack();
								_mConnectSuccessCallBack=null;
						}
				}else
				_mBWarnLostConnect = true;
		
	}

	private static void _ShowLostConnect()
	{
	}
	
	/// <summary>
	/// Reads at most one message per call. If no listener is attached, the message returned by Loop
	/// is dropped.
	/// </summary>
	public static void FixedUpdate ()
	{
				if (_mClient != null && _mClient.Connected) {
						MessageData message = _mClient.Loop ();
						if (message != null && AddEventListener != null) {
								AddEventListener (message);
						}
				}
		
				if (_mBWarnLostConnect) {
						_mBWarnLostConnect = false;
						_ShowLostConnect ();
				}
	}

	public void ReInit(){
				_init ();
	}


	public void Connect ()
	{
				_mClient.Connect (ConnectionIp, ConnectionPort);
	}

	public void Connect (System.Action callback)
	{ 
				_mConnectSuccessCallBack = callback;
				_mClient.Connect (ConnectionIp, ConnectionPort);
	}

	public static void Send (int iCommand, string message)
	{
				Debug.Log ("da send" + message);
				// Parse is given 0 as its first argument. When it returns null, nothing is sent.
				byte[] messageSend = MessageParse.Parse (0, iCommand, message);
				if (messageSend != null) {
						Debug.Log (" da + send " + iCommand);
						_mClient.Send (messageSend);
				}
	}

	public static void Close ()
	{
				if (Connected) {
					_mClient.Close ();
						
				}
	}

	/// <summary>
	/// False before _init has run, and whenever the client reports that it is not connected.
	/// </summary>
	public static bool Connected {
				get { return _mClient != null && _mClient.Connected; }
	}
	#endregion
}
