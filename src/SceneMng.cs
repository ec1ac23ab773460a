/*
 * Manages the main scene from the title screen into gameplay and owns the shared popups and
 * dialogs. Awake hides the game objects and opens the title. OnLoginSuccess then runs
 * OnTitleClose, which turns the game back on, caches cameras and panels in static fields and sends
 * the first requests. OnDestroyTitle runs Done, which starts the heartbeat and either plays the
 * intro or opens events. Around each game-mode switch, ShowLoadingImage and DestroyLoadingImage
 * swap the top panels. A delayed follow-up then starts the mission or asks about sending a friend
 * request. Update drives the loading sliders from the static counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TooEncryption;
using Message;
using Bridafen;

public class SceneMng : MonoBehaviour {
	public GameObject m_Menu;

	public GameObject m_TitlePrefab;
	public GameObject m_LoadingImagePrefab;
	
	public GameObject m_Game;

	public GameObject m_DragStage;

	public GameObject m_GameScripts;

	public GameObject m_GameMng;

	public GameObject m_UIRoot_2D;

	public GameObject m_MessageBoxYesNoPrefab;
	public GameObject m_GameStartMessagePrefab;
	public GameObject m_SystemMessagePrefab;
	public GameObject m_MessageFromSeverPrefab;

	public GameObject m_ReStart;

	public GameObject m_ConnectImage;

	public GameObject m_SoundMng;

	public GameObject m_GiveUpButton;

	public GameObject m_IntroPrefab;

	public GameObject m_ReConnect;

	public GameObject m_Mobage;

	public GameObject  m_NoticePrefab;
	public GameObject m_CalenderPrefab;
	public GameObject m_MessageBoxYNBridafenPrefab;

	public GameObject m_MenuListPrefab;

	private GameObject m_MenuList;

	private GameObject m_MessageBoxYNBridafen;

	private GameObject m_Calender;

	private GameObject m_Notice;

	private GameObject m_Title;
	private GameObject m_LoadingImage;
	private GameObject m_GameStartMessage;
	private GameObject m_MessageBoxYesNo;
	private GameObject m_SystemMessage;
	private GameObject m_MessageFromSever;

	/// <summary>
	/// Cached singleton that GetInstance fills on first use.
	/// </summary>
	private static SceneMng instance = null;

	/// <summary>
	/// Set by OnTitleClose. Code that uses these panels and cameras, such as ShowLoadingImage, must
	/// run after login has completed.
	/// </summary>
	public static GameObject m_TopGUI;
	public static GameObject m_GamePanel;
	public static GameObject m_DeckPanel;
	
	public static Camera m_ScrollCamera;

	public static Camera m_GUICamera;

	public static GameObject m_UIRootResource;

	/// <summary>
	/// Loading progress shared with the loaders. Update draws current divided by total on whichever
	/// loading slider is present.
	/// </summary>
	public static int m_nTotalLoading;
	public static int m_nCurrentLoading;

	private GameObject m_StartBtn;
	private GameObject m_GiftNewImage;

	public static bool m_bLoginSucc = false;

	/// <summary>
	/// Heartbeat packet built once in Done and resent every 5 seconds by SendHeartBeat.
	/// </summary>
	CS_HERATBEAT packetHeartBeat;

	/// <summary>
	/// Callback stored by the three-argument ShowMessageBox and invoked by CloseMessageBox when the
	/// OK box closes.
	/// </summary>
	GameObject m_MessageBoxTarget = null;
	string m_MessageBoxFunctionName = null;

	/// <summary>
	/// Looks up the scene's SceneMng once and caches it. If none is found it logs an error and
	/// returns null, so the next call searches again.
	/// </summary>
	public static SceneMng GetInstance() {
		if ( !instance ) {
			instance = FindObjectOfType( typeof( SceneMng ) ) as SceneMng;
			if ( !instance ) {
				Debug.LogError( "There needs to be one active ObjectMng script on a GameObject in your scene." );
			}
		}
		return instance;
	}
	
	public static void Reset() {
		m_nTotalLoading = m_nCurrentLoading = 0;
	}


	public void ShowGameStartMessage( GameStartMessage.TYPE type, float fDestroyTime ) {
		// Adds a new instance on every call and keeps only the latest in the field. With a destroy
		// time of zero or less it stays until DestroyGameStartMessage is called.
		m_GameStartMessage = NGUITools.AddChild( m_Game, m_GameStartMessagePrefab );
		if ( m_GameStartMessage ) {
			m_GameStartMessage.GetComponent<GameStartMessage>().SetType( type );
			Vector3 vPos = m_GameStartMessage.transform.localPosition;
			vPos.x = vPos.y = 0.0f;
			// A local z of -500 places the message in front of the game view. The menu is hidden
			// while it shows.
			vPos.z = -500f;
			m_GameStartMessage.transform.localPosition = vPos;
			HideMenu();
			if ( fDestroyTime > 0.0f ) {
				Destroy( m_GameStartMessage.gameObject, fDestroyTime );
			}
		}
	}

	public void DestroyGameStartMessage() {
		Destroy( m_GameStartMessage.gameObject );
	}

	public void OnLoginSuccess() {
		Debug.Log( "!!!!! Login Success !!!!!! " );
		m_bLoginSucc = true;
		OnTitleClose();
	}


	/// <summary>
	/// Called by InvokeRepeating from Done. The call does not close the socket, so the connection
	/// stays open between beats.
	/// </summary>
	void SendHeartBeat() {
		SendJSon.Instance.WithoutCloseSendData( TOOSocket.GetInstance().Sock, packetHeartBeat._ht );
	}

	public void ShowLoadingImage( GAMETYPE.GameType type ) {
		// ATTACK hides the game panel and any other mode hides the deck panel. DestroyLoadingImage
		// later shows the opposite panel for the new mode.
		if ( type == GAMETYPE.GameType.ATTACK ) {
			m_GamePanel.gameObject.SetActive( false );
		}
		else {
			m_DeckPanel.gameObject.SetActive( false );
		}

		SoundMng.GetInstance().SendMessage("StopMusic");

		StartCoroutine( Delay1( 1f ) );
	}

	IEnumerator Delay1( float fShowTime ) {
		Util.GetInstance().Optimization();

		m_LoadingImage = NGUITools.AddChild( m_Game, m_LoadingImagePrefab );

		Vector3 vPos = m_LoadingImage.transform.localPosition;
		vPos.x = vPos.y = 0.0f;
		// A z of -2500 keeps the loading screen in front of the game and the start message. Its
		// slider starts at 0 and Update advances it.
		vPos.z = -2500f;
		m_LoadingImage.transform.localPosition = vPos;

		m_LoadingImage.transform.FindChild( "Loading" ).GetComponent<UISlider>().sliderValue = 0f;

		// The random value plus 1500 is used as a string-table id for the tip text.
		int nTipText = MersenTwister.RandomRange(0, 23);
		nTipText = 1500 + nTipText;
		m_LoadingImage.transform.FindChild( "TipText" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( nTipText );

		yield return new WaitForSeconds( fShowTime );
	}

	/// <summary>
	/// Started by DestroyLoadingImage. It waits fShowTime seconds, removes the loading screen, then
	/// begins the new mode.
	/// </summary>
	IEnumerator Delay2( float fShowTime ) {
		Util.GetInstance().Optimization();

		yield return new WaitForSeconds( fShowTime );
		Destroy( m_LoadingImage );
		m_LoadingImage = null;

		if(!NewTutorialMng.bRunning) 
		{			
			CS_GETDAY packet = new CS_GETDAY();
			SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, packet._ht );
			XmlLoader.GetInstance().RemoveGearBag(11111113);
			NewTutorialMng.bRunning= false;
		}

		// Attack mode shows a 3-second start message, plays the mission sound and initialises the
		// deck. Other modes go through the friend-request prompt and the basic music.
		if( GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK ) {
			SceneMng.GetInstance().ShowGameStartMessage( GameStartMessage.TYPE.ATTACK, 3f);

			SoundMng.GetInstance().PlaySound( "mission_start" );
			Deck.GetInstance().Init();
		}
		else {
			SceneMng.GetInstance().SupportReqFriend();
			SoundMng.GetInstance().SendMessage("PlayMusic", "basic");
		}
	}
	
	public void DestroyLoadingImage() {
		if ( GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK ) {
			m_DeckPanel.gameObject.SetActive( true );
		}
		else {
			m_GamePanel.gameObject.SetActive( true );
		}
		NewTutorialMng.bRunning = false;
		// Clears the tutorial flag before Delay2 runs, so Delay2 takes its day-request branch.
		ObjectMng.GetInstance().CreateBaseTree();

		StartCoroutine( Delay2( 5f ) );
	}


	public void OnDestroyTitle() {
		ObjectMng.GetInstance().CreateBaseTree();

		StartCoroutine( Done( 1f ) );
	}

	public bool IsViewTitle() {
		// True while the title object exists. Done destroys it after login.
		return ( m_Title != null );
	}
	
	public void StartTitle() {

		Debug.Log ("111_Loading Done Time = " + (System.DateTime.Now - Util.g_date2).ToString());
		// A z of -800 keeps the title in front of the 2D UI root's other children.
		m_Title = NGUITools.AddChild( m_UIRoot_2D, m_TitlePrefab );
		Vector3 vPos = m_Title.transform.localPosition;
		vPos.x = vPos.y = 0.0f;
		vPos.z = -800;
		m_Title.transform.localPosition = vPos;
	}

	void OnTitleClose() {
		m_GameMng.GetComponent<FramesPerSecond>().enabled = true;

		m_Game.SetActive( true );
		m_DragStage.SetActive( true );
	
		m_GameScripts.SetActive( true );

		// Scroll Main Camera를 찾는다.
		m_ScrollCamera = m_DragStage.transform.FindChild( "View Camera" ).GetComponent<Camera>();
		// GUI Camera를 찾는다.
		m_GUICamera = m_UIRoot_2D.transform.FindChild( "CameraGUI" ).GetComponent<Camera>();
		
		// Copies the GUI camera's viewport rect to the scroll camera and its two child cameras, so
		// all of them share one screen area.
		m_ScrollCamera.rect = m_GUICamera.rect;
		m_ScrollCamera.transform.FindChild( "CameraEffect" ).GetComponent<Camera>().rect = m_GUICamera.rect;
		m_ScrollCamera.transform.FindChild( "CameraResource" ).GetComponent<Camera>().rect = m_GUICamera.rect;

		// UI Root(Resource)을 찾는다.
		m_UIRootResource = GameObject.Find( "UI Root(Resource)" ).gameObject;

		  
		m_TopGUI = m_Game.transform.FindChild( "TopGUI" ).gameObject;
		m_GamePanel = m_TopGUI.transform.FindChild( "GamePanel" ).gameObject;
		m_DeckPanel = m_TopGUI.transform.FindChild( "DeckPanel" ).gameObject;

		// The start button is cached here so SetStartNewImage can toggle its badge.
		m_StartBtn = m_TopGUI.transform.FindChild("GamePanel").FindChild("PanelCollection").transform.FindChild("StartButton").gameObject;
		SetStartNewImage();

		// Right after the game objects are enabled, this asks the server for player info, the gift
		// box list and mastery data.
		CS_REQUESTPLAYERINFO packet = new CS_REQUESTPLAYERINFO();
		SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, packet._ht );

		//선물관련
		CS_GIFTBOX_LIST Giftpacket = new CS_GIFTBOX_LIST();
		SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, Giftpacket._ht );
		
		CS_REQ_MASTERY masteryPacket = new CS_REQ_MASTERY();
		SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, masteryPacket._ht );
	}

	IEnumerator Done( float fShowTime ) {
		// The IsInvoking check stops a second call from scheduling a duplicate heartbeat. Beats
		// start after 5 seconds and repeat every 5 seconds.
		if ( !IsInvoking( "SendHeartBeat" ) ) {
			packetHeartBeat = new CS_HERATBEAT();
			InvokeRepeating( "SendHeartBeat", 5f, 5f );
		}
		SystemOption.Apply();
		
		yield return new WaitForSeconds( fShowTime );

		// On the first run the TOO_INTRO key is missing, so the title fades over 1 second and the
		// intro is added. Setting the key makes every later run destroy the title at once, play
		// the basic music and open events.
		if(!PlayerPrefs.HasKey("TOO_INTRO")){
			Destroy( m_Title.gameObject, 1f);
			NGUITools.AddChild(m_Game, m_IntroPrefab);
			PlayerPrefs.SetInt("TOO_INTRO", 1);
		}else{
			Destroy( m_Title.gameObject, 0f);
			SoundMng.GetInstance().SendMessage( "PlayMusic", "basic" );
			OpenEvent();
		}
		Util.GetInstance().Optimization();
	}

		

	public void SupportReqFriend(){//PVP 상대편 캐릭터 정보가 맞으면 이상황이 불러져야 함(PVP 결과에 있음)
		// Acts only once an invasion has ended. It clears that flag only on the prompt path, so
		// the prompt appears at most once per ended invasion.
		if(AttackSelectUI.m_IsInvasionEnd != true){ return; }

		// A key of 0 means there is no supporter. An existing friend needs no request. Both cases
		// go straight to RetryPVP.
		if(AttackSelectUI.m_nSupportPlayerKey == 0){

			RetryPVP();
			return;
		}

		if( AttackSelectUI.m_nSupportPlayer.IsFriend ){ // A 유저의 AttackSelectUI.m_nSupportPlayer.IsFriend = true 
			RetryPVP();
			return;
		}

		string strMessage = StringMng.GetInstance().Get( 1866, new string[] { AttackSelectUI.m_nSupportPlayer.name } );
		// Yes runs SendFriend and no runs RetryPVP. Both then end up in RetryPVP.
		ShowMessageBoxYesNo( gameObject, "SendFriend", "RetryPVP", strMessage );
		AttackSelectUI.m_IsInvasionEnd = false;
	}
	
	void RetryPVP(){
		// Shows the attack-support view only in the RETRY_PVP state. It then moves the state to
		// CLOSE, so repeated calls do nothing.
		if( PanelResult.m_ResultStat == PanelResult.RESULT_STAT.RETRY_PVP ){
			PanelResult.GetInstance().ShowAttackSupport();
			PanelResult.m_ResultStat = PanelResult.RESULT_STAT.CLOSE;
		}
	}
	
	void SendFriend(){
		Dictionary<int, SocialMng.FriendData> friends = SocialMng.GetInstance().GetFriendList();
		// Sends a friend request only when the supporter is not already in the friend list. It
		// then clears the key, so SupportReqFriend later treats this as "no supporter".
		if( !friends.ContainsKey( AttackSelectUI.m_nSupportPlayerKey ) ){
			CS_MAKEFRIEND packet = new CS_MAKEFRIEND( AttackSelectUI.m_nSupportPlayerKey, AttackSelectUI.m_nSupportPlayer.name, 
			                  					 AttackSelectUI.m_nSupportPlayer.level, AttackSelectUI.m_nSupportPlayer.heroHandle, 
			                   					AttackSelectUI.m_nSupportPlayer.heroID, string.Empty );
			ConnectMng.GetInstance().SendPacket( packet, new string[] { "SC_MAKEFRIEND" } );
			AttackSelectUI.m_nSupportPlayerKey = 0;
		}
		else{
		}
		
		RetryPVP();
	}

	public static void OpenEvent() {
		// A pending notice is shown first. The day request and the tutorial start both require an
		// empty notice string. A tutorial step of 0 starts the tutorial, and any other step sends
		// the day request.
		if( NoticeUI.m_strNotice != string.Empty ) {
			GetInstance ().ShowNotice( NoticeUI.m_strNotice, false );
		}
		if( NoticeUI.m_strNotice == string.Empty && NewTutorialMng.m_nTutorialStep != 0 ) {
			CS_GETDAY packet = new CS_GETDAY();
			SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, packet._ht );
		}else if(NoticeUI.m_strNotice == string.Empty  &&  NewTutorialMng.m_nTutorialStep == 0){
			NewTutorialMng.GetInstance().InitControl();
		}
		// Push-message links are processed whatever the notice or tutorial state.
		CustomURL.ProcessPushMessageCustomURL();
	}
	

	/// <summary>
	/// Turns off the game, drag stage and scripts until OnTitleClose turns them back on after
	/// login. Counters reset so the title slider starts empty.
	/// </summary>
	void Awake() {
		Reset();
		m_ConnectImage.SetActive( false );
		m_GameMng.GetComponent<FramesPerSecond>().enabled = false;

		m_GameScripts.SetActive( false );
		m_Game.SetActive( false );
		m_DragStage.SetActive( false );

		m_ReConnect.SetActive( false );

		StartTitle();
	}
	
	void Start() {
		m_bLoginSucc = false;
		// Title music plays only when the logo screen is not already running the login process.
		if(!Logo.bLoginProcess)
		{
			m_SoundMng.SetActive( true );
			SoundMng.GetInstance().SendMessage( "PlayMusic", "title" );
		}
	}
	
	public void ShowConnect() {

		Util.CustomLog ("ShowConnect");
		m_ConnectImage.SetActive( true );
		Vector3 vPos = m_ConnectImage.transform.position;
		// Only world x and y are zeroed, so the connect image keeps its own depth.
		vPos.x = vPos.y = 0.0f;
		m_ConnectImage.transform.position = vPos;
	}
	
	public void HideConnect() {
		Util.CustomLog ("HideConnect");

		m_ConnectImage.SetActive( false );
	}

	void Update() {
			// The sliders move only once at least one item has loaded. For example, 30 of 120
			// loaded sets 0.25.
			if ( m_Title && m_nCurrentLoading > 0 ) {
				m_Title.transform.FindChild( "Loading" ).GetComponent<UISlider>().sliderValue = m_nCurrentLoading / (float)m_nTotalLoading;
			}
	
			if ( m_LoadingImage && m_nCurrentLoading > 0 ) {
				m_LoadingImage.transform.FindChild( "Loading" ).GetComponent<UISlider>().sliderValue = m_nCurrentLoading / (float)m_nTotalLoading;
			}
	}

	void OnDestroy() {
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The OK button always targets CloseMessageBox on this object. This overload registers no
	/// callback.
	/// </summary>
	public void ShowMessageBox( string str ) {
		m_GameMng.GetComponent<GameMng>().m_MessageBox_OK.SetActive( true );
		GameObject go = m_GameMng.GetComponent<GameMng>().m_MessageBox_OK.transform.FindChild( "Panel" ).gameObject;
		go.GetComponent<TweenScale>().Reset();
		go.GetComponent<TweenScale>().Play( true );

		go.transform.FindChild( "Label_Message" ).GetComponent<UILabel>().text = str;

		go.transform.FindChild( "Button-OK" ).GetComponent<UIButtonMessage>().target = this.gameObject;
		go.transform.FindChild( "Button-OK" ).GetComponent<UIButtonMessage>().functionName = "CloseMessageBox";

	}

	public void ShowMessageBox( string str, GameObject targetGO, string functionName ) {
		m_GameMng.GetComponent<GameMng>().m_MessageBox_OK.SetActive( true );
		GameObject go = m_GameMng.GetComponent<GameMng>().m_MessageBox_OK.transform.FindChild( "Panel" ).gameObject;
		go.GetComponent<TweenScale>().Reset();
		go.GetComponent<TweenScale>().Play( true );

		go.transform.FindChild( "Label_Message" ).GetComponent<UILabel>().text = str;
		
		go.transform.FindChild( "Button-OK" ).GetComponent<UIButtonMessage>().target = this.gameObject;
		go.transform.FindChild( "Button-OK" ).GetComponent<UIButtonMessage>().functionName = "CloseMessageBox";

		// The target receives functionName by SendMessage when the box is closed.
		m_MessageBoxTarget = targetGO;
		m_MessageBoxFunctionName = functionName;
	}
	
	public void CloseMessageBox() {
		m_GameMng.GetComponent<GameMng>().m_MessageBox_OK.SetActive( false );

		// The stored target is cleared after use, so each callback fires at most once.
		if ( m_MessageBoxTarget != null ) {
			m_MessageBoxTarget.SendMessage( m_MessageBoxFunctionName );
		}
		m_MessageBoxTarget = null;
	}

	public void SetStartNewImage( bool bFlag ) {
		m_StartBtn.transform.FindChild("NewImage").gameObject.SetActive( bFlag );
	}
	public void SetStartNewImage() {
		// The badge shows only when the TOO_NEW_VENTURE key exists and any of the three counters
		// is non-zero. For example, 0, 2, 0 shows it, and a missing key hides it.
		bool bResult =	false;
		if ( PlayerPrefs.HasKey( "TOO_NEW_VENTURE" ) ) {
			int nVenture 	= PlayerPrefs.GetInt("TOO_NEW_VENTURE");
			int nAtk 		= PlayerPrefs.GetInt("TOO_NEW_ATK");
			int nRev 		= PlayerPrefs.GetInt("TOO_NEW_REV");
			if( nVenture == 0 && nAtk == 0 && nRev == 0 ) {
				bResult = false;
			}
			else {
				bResult = true;
			}
		}
		else {
			bResult = false;
		}
		SetStartNewImage( bResult );
	}

	public void ShowHero() {
		// Each panel opener returns without acting while UIMng reports a running pack.
		if ( UIMng.RunningPack() ) {
			return;
		}
		UIMng.GetInstance().ShowHeroManagement();
	}

	public void ShowShop() {
		if ( UIMng.RunningPack() ) {
			return;
		}
		UIMng.GetInstance().ShowShopSelect();
	}

	public void ShowResourceUp() {
		// Resource upgrades cannot be opened in attack mode.
		if ( GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK ) {
			return;
		}
		if ( UIMng.RunningPack() ) {
			return;
		}
		UIMng.GetInstance().ShowResourceUp( ResourceUp.CallType.NONE );
	}

	public void ShowMessageBoxYesNo( GameObject target, string yesFunc, string noFunc, string msg ) {
		// Created on first use at z -3000 to sit above the other UI, then reused by reactivating
		// it. SetData rebinds the target and both callbacks on every call.
		if ( m_MessageBoxYesNo == null ) {
			m_MessageBoxYesNo = NGUITools.AddChild( m_UIRoot_2D, m_MessageBoxYesNoPrefab );
			Vector3 vPos = m_MessageBoxYesNo.transform.localPosition;
			vPos.z = -3000f;
			m_MessageBoxYesNo.transform.localPosition = vPos;
			m_MessageBoxYesNo.GetComponent<MessageBoxYesNo>().InitControl();
		}
		else {
			m_MessageBoxYesNo.SetActive( true );
		}
		m_MessageBoxYesNo.GetComponent<MessageBoxYesNo>().SetData( target, yesFunc, noFunc, msg );
	}
	
	public void ShowMessageBoxYesNo_Bridafen( GameObject target, string yesFunc, string noFunc, string msg ) {
		if ( m_MessageBoxYNBridafen == null ) {
			m_MessageBoxYNBridafen = NGUITools.AddChild( m_UIRoot_2D, m_MessageBoxYNBridafenPrefab );
			Vector3 vPos = m_MessageBoxYNBridafen.transform.localPosition;
			vPos.z = -3000f;
			m_MessageBoxYNBridafen.transform.localPosition = vPos;
			m_MessageBoxYNBridafen.GetComponent<MessageBoxYN_Bridafen>().InitControl();
		}
		else {
			m_MessageBoxYNBridafen.SetActive( true );
		}
		m_MessageBoxYNBridafen.GetComponent<MessageBoxYN_Bridafen>().SetData( target, yesFunc, noFunc, msg );
	}
	public void HideMessageBoxYesNo_Bridafen() {
		m_MessageBoxYNBridafen.SetActive( false );
	}

	public void HideMessageBoxYesNo() {
		if ( m_MessageBoxYesNo ) {
			m_MessageBoxYesNo.SetActive( false );
		}
	}

	public void ShowSystemMessage( string msg ) {
		// Created on first use and reused afterwards. If the component reports the same message,
		// the call returns without reactivating the box.
		if ( m_SystemMessage == null ) {
			m_SystemMessage = NGUITools.AddChild( m_UIRoot_2D, m_SystemMessagePrefab );
			Vector3 vPos = m_SystemMessage.transform.localPosition;
			vPos.z = -3000f;
			m_SystemMessage.transform.localPosition = vPos;
			m_SystemMessage.GetComponent<MessageSystem>().SetData( msg );
		}
		else{
			if ( m_SystemMessage.GetComponent<MessageSystem>().IsSamemessage( msg ) ) {
				return ;
			}
			m_SystemMessage.SetActive( true );
			m_SystemMessage.GetComponent<MessageSystem>().SetData( msg );
		}
	}
	
	public void HideSystemMessage() {
		m_SystemMessage.SetActive( false );
	}

	public void ShowMessageFromSever( string msg ) {
		// Follows the same pattern as ShowSystemMessage: lazy creation at z -3000, and an early
		// return on a repeated message.
		if ( m_MessageFromSever == null ) {
			m_MessageFromSever = NGUITools.AddChild( m_UIRoot_2D, m_MessageFromSeverPrefab );
			Vector3 vPos = m_MessageFromSever.transform.localPosition;
			vPos.z = -3000f;
			m_MessageFromSever.transform.localPosition = vPos;
			m_MessageFromSever.GetComponent<MessageFromSever>().SetData( msg );
		}
		else{
			if ( m_MessageFromSever.GetComponent<MessageFromSever>().IsSamemessage( msg ) ) {
				return ;
			}
			m_MessageFromSever.SetActive( true );
			m_MessageFromSever.GetComponent<MessageFromSever>().SetData( msg );
		}
	}
	
	public void HideMessageFromSever() {
		m_MessageFromSever.SetActive( false );
	}

	public void ShowInven() {
		if ( UIMng.RunningPack() ) {
			return;
		}
		
		UIMng.GetInstance().ShowInventory();
	}
	
	public void ShowOption() {
		UIMng.GetInstance().ShowOption();
	}
	
	public void ShowFriends() {
		if(CollectionMng.GetInstance().IsPeaceMode())
		{
			ShowMessageBox( StringMng.GetInstance().Get( 1385 ) );
		}
		else
		{
			UIMng.GetInstance().ShowFriend();
		}
	}
	
	public void ShowRank() {
		UIMng.GetInstance().ShowRankSelect();
	}

	public void ShowGift() {
		UIMng.GetInstance().ShowGiftUI();
	}
	
	public void ShowReConnect( string sendPacket ) {
		Util.CustomLog ("ShowReConnect Show ");
		m_ReConnect.SetActive( true );
		m_ReConnect.GetComponent<ReConnectPanel>().Init( sendPacket );
	}

	public void HideReConnect() {
		Util.CustomLog ("ShowReConnect Hide ");
		m_ReConnect.SetActive( false );
	}
	
	public void ShowGearMenu() {
		if ( UIMng.RunningPack() ) {
			return;
		}

		UIMng.GetInstance().ShowGearSelect();
	}

	public void ShowMastery() {
		if ( UIMng.RunningPack() ) {
			return;
		}
		UIMng.GetInstance().ShowMasteryUI();
	}

	public void ShowNotice( string _str, bool bLogin ) {
		// Adds a new notice on every call and keeps only the latest in the field. HideNotice
		// destroys only that one.
		m_Notice = NGUITools.AddChild (m_UIRoot_2D,m_NoticePrefab);
		Vector3 vPos = m_Notice.transform.localPosition;
		vPos.z = -0f;

		m_Notice.transform.localPosition = vPos;

		m_Notice.GetComponent<NoticeUI>().SetMessage( _str, bLogin );
	}

	public void HideNotice() {
		if ( m_Notice != null ) {
			Destroy( m_Notice );
			m_Notice = null;
			Util.GetInstance().Optimization();
		}
	}	

	public void ShowCaleneder()	{
		m_Calender = NGUITools.AddChild(m_UIRoot_2D, m_CalenderPrefab);
		Vector3 vPos  = m_Calender.transform.localPosition;
		// Shifts the calendar down by a fixed offset and to z -350, then initialises its controls.
		vPos.y  -= 64.1874f  ;
		vPos.z = -350f;
		
		m_Calender.transform.localPosition = vPos;
		m_Calender.GetComponent<CalenderUI>().InitControl();
	}

	public void HideCalender() {
		if ( m_Calender != null ) {
			Destroy( m_Calender );
			m_Calender = null;
			Util.GetInstance().Optimization();
		}
	}
	
	public void TodayGiftGet() {
		// Does nothing when the calendar is not open.
		if ( m_Calender != null ) {
			m_Calender.GetComponent<CalenderUI>().TodayGiftGet();
        }
    }
	
	public void ShowHomepage() {
	}

	public void ShowMenuList() {
		// Keeps at most one menu list. Calls made while it exists do nothing until HideMenuList
		// destroys it.
		if ( m_MenuList == null ) {
			m_MenuList = NGUITools.AddChild ( m_UIRoot_2D, m_MenuListPrefab );
			Vector3 vPos = m_MenuList.transform.localPosition;
			vPos.z = -500f;
			m_MenuList.transform.localPosition = vPos;
			m_MenuList.GetComponent<MenuListUI>().InitControl();
		}
	}

	public void HideMenuList() {
		if ( m_MenuList != null ) {
			Destroy( m_MenuList );
			m_MenuList = null;
			Util.GetInstance().Optimization();
		}
	}
	
	public void ShowMenu() {
		m_Menu.SetActive( true );
	}
	
	public void UpdateMenu() {
		m_Menu.GetComponent<MenuUI>().UpdateNewImage();
	}
	
	public void HideMenu() {
		m_Menu.SetActive( false );
	}
}
