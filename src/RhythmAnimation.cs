/*
 * Drives the screen side of the rhythm mode. It scrolls a parent transform that holds pooled ball
 * objects along x according to match time, and it routes touch press, drag and release to the ball
 * at the head of the active queue. Each beat the ball's operator reports is turned into rank,
 * combo and hit effects. Timeline events arrive as methods named after the event, taking a
 * TimeLineElement, and several only relay the event to up to four room players. Start must run
 * before OnUpdate or any input handler, because it creates the pools and finger slots they index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音律模式的动画类
/// </summary>
/// 
public class RhythmAnimation : MonoBehaviour
{
    // 公共变量
	[SerializeField]
	Camera cameraOpeartor;
	[SerializeField]
	Camera cameraUI;

	[SerializeField]
	CRhythmMatch m_Match;

	[SerializeField]
	RhythmSound m_Sound;

	[SerializeField]
	UIRoot m_UIRoot;

	[SerializeField]
	Transform m_BallBeginPos;

	[SerializeField]
	Transform m_BallCheckPos;

	[SerializeField]
	GameObject m_BallParent;

	[SerializeField]
	GameObject[] m_arrBallPrefab;

	[SerializeField]
	GameObject m_RankParent;

	[SerializeField]
	GameObject[] m_arrRankPrefab;

	[SerializeField]
	GameObject m_ClickEffectParent;

	[SerializeField]
	GameObject[] m_arrClickEffectPrefab;

	[SerializeField]
	Animation m_RoundReadyAni;

	[SerializeField]
	Animation m_RoundGoAni;

	[SerializeField]
	CShowTimeFx m_ShowTimeFx;

    [SerializeField]
    GameObject m_showModeArea;

    [SerializeField]
    RhythmCombo m_comboRhythm;

    [SerializeField]
    GameObject[] m_effectSuccess;

    [SerializeField]
    GameObject m_effectFail;

    [SerializeField]
    GameObject m_effectLongPress;

    [SerializeField]
    GameObject m_effectLongPressLine;

    [SerializeField]
    GameObject m_EffectCombo;

    [SerializeField]
    RhythmShowPanelCtrl m_ControlShow;

    [SerializeField]
    GameObject m_RankEffect;

    [SerializeField]
    Transform m_BallHighlightPos;

    [SerializeField]
    Camera m_EffectCamera;
	// 私有变量

	int m_nBallDepth = 0;
	/// <summary>
	/// Round number passed to the match's mark handlers; reset to 1 by OnMatchPrepare and advanced
	/// after each key ball is finished.
	/// </summary>
	int m_nRoundIndex = 1;
    /// <summary>
    /// True while the combo bonus is Lv3 or higher; release and beat handling then leave the
    /// long-press line effect visible instead of hiding it.
    /// </summary>
    bool m_NeedShowVerticalLine = false;
	/// <summary>
	/// Idle balls per type, waiting to be reused by GetRhythmBall and refilled by
	/// ReleaseRhythmBall.
	/// </summary>
	Dictionary<RhythmBallType, Queue<RhythmBall>> m_dicBallStorage = new Dictionary<RhythmBallType, Queue<RhythmBall>>( );
	/// <summary>
	/// Spawned balls in spawn order. The head is the only ball that input and miss checks act on,
	/// and HandleBeat assumes the ball that reported is the head.
	/// </summary>
	Queue<RhythmBall> m_queueUsingBalls = new Queue<RhythmBall>( );
    /// <summary>
    /// Same balls as the active queue, kept separately so each can play its highlight animation, in
    /// order, once it passes m_BallHighlightPos.
    /// </summary>
    Queue<RhythmBall> m_queueHighLightBalls = new Queue<RhythmBall>( );

	/// <summary>
	/// Idle rank effects per rank, reused by GetResultRank and refilled by ReleaseRanks.
	/// </summary>
	Dictionary<BeatResultRank, Queue<RhythmRankFx>> m_dicRankStorage = new Dictionary<BeatResultRank, Queue<RhythmRankFx>>( );

	/// <summary>
	/// Finger slots keyed 0 to OperatorFingerMax - 1, each bound to at most one touch at a time.
	/// </summary>
	Dictionary<int, CRhythmFingerInfo> m_dicFingerInfo = new Dictionary<int, CRhythmFingerInfo>( );

	/// <summary>
	/// Collects every beat check and supplies the latest beat and round marks, ranks and combo
	/// count.
	/// </summary>
	CRhythmResult m_RhythmResult = new CRhythmResult( );

    #region 拥有的数据
    /// <summary>
    /// Distance along x that the balls move per unit of match time. It is set through BallSpeed and
    /// read through GetBallSpeed.
    /// </summary>
    private float mBallSpeed = 0;
    public float BallSpeed
	{
		set { mBallSpeed = value; }
	}

	public float GetBallSpeed
	{
		get { return mBallSpeed; }
	}

    /// <summary>
    /// Absolute x distance from spawn point to check point. It is the same whichever side the check
    /// point lies on.
    /// </summary>
    public float TrackLength
    {
        get { return Mathf.Abs(m_BallBeginPos.position.x - m_BallCheckPos.position.x); }
    }
    #endregion

    public CRhythmMatch Match
	{
		get { return m_Match; }
	}

	// -----------------------------------------------------------------------
	void Start( )
	{
        InitData();
        AdjustOrthographicSize();
	}

    /// <summary>
    /// Uses 800x480 as the reference screen. If the screen is relatively taller than that, the
    /// operator camera's size grows by ratioH / ratioW so the horizontal extent matches. Example:
    /// manualHeight 480 on 1024x1024 gives ratioW 1.28 and ratioH 2.13, so the size becomes 240 *
    /// 2.13 / 1.28, about 400. Otherwise it stays 240.
    /// </summary>
    void AdjustOrthographicSize() 
    {
        float ratioW = Screen.width / 800.0f;
        float ratioH = Screen.height / 480.0f;
        float orthographicSize = m_UIRoot.manualHeight / 2.0f;
        if (ratioW < ratioH) {
            cameraOpeartor.orthographicSize = (orthographicSize * ratioH) / ratioW;
        }
        else {
            cameraOpeartor.orthographicSize = orthographicSize;
        }
    }

    void InitData( )
	{
		// ++ raises the enum's underlying value, so each value from Click up to, but not
		// including, Max gets its own queue.
		for ( RhythmBallType i = RhythmBallType.Click; i < RhythmBallType.Max; ++i )
		{
			m_dicBallStorage.Add( i, new Queue<RhythmBall>( ) );
		}

		for ( BeatResultRank i = BeatResultRank.Miss; i < BeatResultRank.Max; ++i )
		{
			m_dicRankStorage.Add( i, new Queue<RhythmRankFx>( ) );
		}

		_InitData_FingerInfo( );
	}
	/// <summary>
	/// 接受更新消息
	/// </summary>
	public void OnUpdate( )
	{
		// for fingers
		for ( int i = 0; i < CRhythmMode.OperatorFingerMax; i++ )
		{
			// Every finger slot is ticked each update, whether it is touching or not.
			m_dicFingerInfo[i].OnUpdate( );
		}

        // for balls
		Vector3 posParent = m_BallParent.transform.position;
		// Balls are spawned at the begin point's world x and then ride on the parent. A ball
		// therefore reaches the check point TrackLength / speed time units after it spawns.
		// Example: a track length of 10 at speed 5 takes 2.
		posParent.x = m_BallBeginPos.position.x - (mBallSpeed * m_Match.CurrentTime);
		m_BallParent.transform.position = posParent;

		// Only the head ball is tested for a miss. Its offset shrinks as time advances and goes
		// below zero once it has passed the check point.
		RhythmBall ballRhythm = CurrentFirstBall( );
		if ( ballRhythm != null )
		{
			float fOffset = CalcOffset( ballRhythm );
			ballRhythm.BallOperator.CheckBallMiss( fOffset );
		}
        RhythmBall ballUst = CurrentHighLightRhythmball();
        if (ballUst != null)
        {
            CheckEnterHighLightPos(ballUst);
        }
	}
    #region 播放TimeLine动画元素

    /// <summary>
    /// Clears the result totals and restarts round numbering before a match starts.
    /// </summary>
    void OnMatchPrepare( bool isDancer )
    {
        m_RhythmResult.InitResult( );
        m_nRoundIndex = 1;
    }

    /// <summary>
    /// Relays to the players in seats 0 to 3. Empty seats are skipped, and DontRequireReceiver lets
    /// players without a handler ignore the message.
    /// </summary>
    void OnMatchBegin( )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos(i);
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnMatchBegin", null, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// OnStartCountDown
	/// </summary>
	/// <param name="tle"></param>
	void OnStartCountDown( TimeLineElement tle )
	{
		// Parameter 0 holds the countdown stage as an integer. Ready shows the ready animation,
		// and Go swaps it for the go animation.
		MatchCountDown nCountDown = (MatchCountDown)( int )tle.GetParamByIndex( 0 );
		if ( nCountDown == MatchCountDown.Ready )
		{
			m_RoundReadyAni.gameObject.SetActive( true );
			m_RoundReadyAni.Play( );
		}
		else if ( nCountDown == MatchCountDown.Go )
		{
			m_RoundReadyAni.gameObject.SetActive( false );
			m_RoundGoAni.gameObject.SetActive( true );
			m_RoundGoAni.Play( );
		}
	}

	void OnPrepareDance( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnPrepareDance", null, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void OnStartDance( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnStartDance", null, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// The element's parameters are, in order: ball type, track width, key-ball flag and ball
	/// count. GetRhythmBall returns null for an invalid type, and in that case nothing is spawned.
	/// </summary>
	void OnAddRoundBall( TimeLineElement tle )
	{
		RhythmBallType eType = (RhythmBallType)(int)tle.GetParamByIndex(0);
		float fBallWidth = (float)tle.GetParamByIndex(1);
        bool bIsKeyBall = (bool)tle.GetParamByIndex(2);
        int nBallCount = (int)tle.GetParamByIndex(3);

		RhythmBall ballRhythm = GetRhythmBall( eType );
		if ( null != ballRhythm )
		{
            ballRhythm.IsKeyBall = bIsKeyBall;
            ballRhythm.gameObject.SetActive(true);
			Vector3 posParent = m_BallParent.transform.position;
			posParent.x = m_BallBeginPos.position.x;
            // Each spawned ball sits 0.001 further along z than the previous one, so overlapping
            // balls keep a fixed depth order.
            posParent.z += m_nBallDepth*0.001f;
            m_nBallDepth++;
			ballRhythm.transform.position = posParent;
            // For LongPress and every later type, a width of zero is replaced by 1, so a hold
            // track is never zero wide.
            if (Mathf.Approximately(fBallWidth, 0.0f) && (int)eType >= (int)RhythmBallType.LongPress)
            {
                fBallWidth = 1.0f;
            }
			ballRhythm.ChangeBallWidth( fBallWidth );
            ballRhythm.SetBallCount(nBallCount);
		}
	}

	void OnPlayAnimation( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				// The whole element is forwarded so players can read its parameters themselves.
				player.gameObject.SendMessage( "OnPlayAnimation", tle, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void OnBlendAnimation( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnBlendAnimation", tle, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void OnRemoveAnimation( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnRemoveAnimation", tle, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// Show time takes the operator view away. Players are sent rank None, the scene is told, the
	/// operator cameras and effects are hidden, and finger slots are cleared so no touch stays
	/// bound through the show.
	/// </summary>
	void OnShowTimeBegin( TimeLineElement tle )
	{
		for ( int i = 0; i < 4; i++ )
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos( i );
			if ( player != null )
			{
				player.gameObject.SendMessage( "OnRankAction", BeatResultRank.None, SendMessageOptions.DontRequireReceiver );
			}
		}

		if ( m_ShowTimeFx != null )
		{
			m_ShowTimeFx.Play( );
		}

		CSceneBehaviour.Current.SendMessage( "OnBeginShowTime" );
		ShowOpertorCamera ( false );
          
        m_RankEffect.SetActive(false);
        HideAllEffect();
        ClearFingerInfo();
	}

	void OnShowTimeEnd( TimeLineElement tle )
	{
		CSceneBehaviour.Current.SendMessage( "OnEndShowTime" );
        // The operator view comes back only while the match is open and the local side is the
        // dancer.
        if (m_Match.MatchOpen && m_Match.IsDancer)
        {
			ShowOpertorCamera ( true );
            m_RankEffect.SetActive(true);
        }
         
	}
    #endregion

    /// <summary>
    /// Turns the UICamera component on or off together with the cameras, so a hidden view also
    /// stops taking touch events.
    /// </summary>
    void ShowOpertorCamera(bool show)
    {
        cameraOpeartor.enabled = show;
        m_EffectCamera.enabled = show;
        UICamera uic = cameraOpeartor.GetComponent<UICamera>();
        if(uic != null)
        {
            uic.enabled = show;
        }
    }

	/// <summary>
	/// Raises the press_ blocking event.
	/// </summary>
	public void OnPress_Blocking( )
	{
        if (!m_Match.MatchOpen || !m_Match.IsDancer)
        {
            return;
        }

		CRhythmFingerInfo fingerInfo = GetFingerInfo_Free( );
		if ( fingerInfo == null )
		{
			return;
		}
		for ( int i = 0; i < Input.touchCount; i++ )
        {
            Touch touchInput = Input.GetTouch ( i );
			if ( touchInput.phase == TouchPhase.Began && GetFingerInfo_Touching ( touchInput.fingerId ) == null  )
			{
				fingerInfo.OnPress ( i );
				NotifyBall_Operator ( RhythmOperatorType.Begin, touchInput );
				break;
			}
        }
	}

	/// <summary>
	/// Raises the release_ blocking event.
	/// </summary>
	public void OnRelease_Blocking( )
	{
		CRhythmFingerInfo fingerInfo = null;
		for ( int i = 0; i < Input.touchCount; i++ )
		{
			Touch touchInput = Input.GetTouch ( i );
			if ( touchInput.phase == TouchPhase.Ended )
			{
				fingerInfo = GetFingerInfo_Touching( touchInput.fingerId );
				if ( fingerInfo != null )
				{
					fingerInfo.OnRelease ( i );
					NotifyBall_Operator ( RhythmOperatorType.Release, touchInput );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Raises the drag_ blocking event.
	/// </summary>
	/// <param name="delta">Delta.</param>
    public void OnDrag_Blocking( Vector2 delta )
	{
        if (!m_Match.MatchOpen || !m_Match.IsDancer)
        {
            return;
        }
        int nCount = 0;
        CRhythmFingerInfo fingerInfo = null;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touchInput = Input.GetTouch(i);
            if (touchInput.phase == TouchPhase.Moved)
            {
                nCount++;
                fingerInfo = GetFingerInfo_Touching(touchInput.fingerId);
                if (fingerInfo != null)
                {
                    fingerInfo.OnDrag(i);
                    NotifyBall_Operator(RhythmOperatorType.Drag, touchInput);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// While the head ball's offset is still greater than MissAreaRight, it is too far from the
    /// check point to be judged, and the input is dropped with no sound. Otherwise the sound plays,
    /// the operator judges the input with the current time and offset, and the clipping and
    /// long-press effects are updated.
    /// </summary>
    void NotifyBall_Operator( RhythmOperatorType opType ,Touch touchInput )
	{
        RhythmBall ballRhythm = CurrentFirstBall( );
		if ( ballRhythm != null )
		{
			CRhythmOperator opBeat = ballRhythm.BallOperator;
			if ( opBeat != null )
			{
				float fOffset = CalcOffset( ballRhythm );
				if ( fOffset > CRhythmMode.MissAreaRight )
				{
					return;
				}

				PlayAudio( opType, ballRhythm.BallType );
				opBeat.DoOperator( opType, touchInput, m_Match.CurrentTime, fOffset, ballRhythm );

                m_ControlShow.SetClipping(opType, ballRhythm);
                CheckShowWhatRank(opType, ballRhythm);
			}
		}
	}

	/// <summary>
	/// A sound plays only on Begin. Batter and SlideByArc balls pass hasBallBorn as false, and
	/// every other type passes true.
	/// </summary>
	void PlayAudio( RhythmOperatorType opType, RhythmBallType ballType )
	{
		if ( opType == RhythmOperatorType.Begin )
		{
            bool hasBallBorn = true;

            if (ballType == RhythmBallType.Batter || ballType == RhythmBallType.SlideByArc)
                hasBallBorn = false;
            
            m_Sound.OnBallHit ( ballType , hasBallBorn);
		}
	}

    /// <summary>
    /// Begin or Drag on a LongPress or later type shows the press effect and the line effect.
    /// Release hides the press effect, and hides the line too unless the combo level wants it kept.
    /// </summary>
    void CheckShowWhatRank(RhythmOperatorType opType, RhythmBall ballRhythm)
    {
        if (opType == RhythmOperatorType.Begin || opType == RhythmOperatorType.Drag)
        {
            if ((int)ballRhythm.BallType >= (int)RhythmBallType.LongPress)
            {
                m_effectLongPress.SetActive(true);
                m_effectLongPressLine.SetActive(true);
            }
        }
        else if (opType == RhythmOperatorType.Release)
        {
            m_effectLongPress.SetActive(false);
            if (!m_NeedShowVerticalLine)
            {
                m_effectLongPressLine.SetActive(false);
            }
        }
    }

	/// <summary>
	/// 节拍处理
	/// </summary>
	/// <param name="operatorInfo">engine calc result.</param>
	void ProcOperatorOver( CRhythmOverInfo operatorInfo )
	{
		if ( operatorInfo != null )
		{
			HandleBeat( operatorInfo );
		}
	}
    /// <summary>
    /// 处理节拍结果
    /// </summary>
    /// <param name="overInfo">Over info.</param>
    void HandleBeat( CRhythmOverInfo overInfo )
    {
        RhythmBall ballRhythm = null;
        // 节拍完成后，回收当前队首处理的节拍
		if ( m_queueUsingBalls.Count > 0 )
        {
			ballRhythm = m_queueUsingBalls.Peek( );
        }
        if ( null == ballRhythm )
        {
            Debug.LogError( "Can not find the using ball!" );
            return;
        }

		bool bKeyBall = ballRhythm.IsKeyBall;
        // A ball that was not killed stays at the head. Its key flag is treated as false, so the
        // round cannot close until the ball is finally killed.
        if ( overInfo.m_bKillBall )
        {
			ReleaseRhythmBall( ballRhythm );	// 音珠被杀
		}
		else
		{
			bKeyBall = false;
		}

		// 显示结果图标
		m_RhythmResult.AddBeatCheck( overInfo );
        ShowResultEffect( overInfo.m_ResultRank, ballRhythm );

		m_Match.HandleBeatMark( m_nRoundIndex, m_RhythmResult.LatestBeatMark, m_RhythmResult.ComnoCount );

		// A killed key ball ends the round. The round mark and ranks are reported under the
		// current index, and then the index moves on and the result starts a new round.
		if ( bKeyBall )
		{
			m_Match.HandleRoundMark( m_nRoundIndex, m_RhythmResult.LatestRoundMark, m_RhythmResult.LatestBeatRank, m_RhythmResult.ListLatestRoundRank );
			m_nRoundIndex++;
			m_RhythmResult.StartNewRound( );
		}

        OnBeatResult( ( BeatResultRank )m_RhythmResult.LatestBeatRank.Value);
        m_Sound.OnBeatResult((BeatResultRank)m_RhythmResult.LatestBeatRank.Value, ballRhythm.BallType);

        OnBeatCombo(m_RhythmResult.ComnoCount.Value);
        m_Sound.OnBeatCombo(m_RhythmResult.ComnoCount.Value);

        m_effectLongPress.SetActive(false);
        if (!m_NeedShowVerticalLine)
        {
            m_effectLongPressLine.SetActive(false);
        }
    }
        
	/// <summary>
	/// Each rank effect plays in its own coroutine, so several effects can overlap.
	/// </summary>
	void OnBeatResult( BeatResultRank rank )
	{
		StartCoroutine( PlayRankFx( rank ) );
	}

    /// <summary>
    /// Combo bonus Lv4 and above shows both the line and the combo effect. Lv3 shows only the line.
    /// Anything lower hides both. The comparisons rely on the order of the bonus levels.
    /// </summary>
    void OnBeatCombo(int comboCount)
    {
        m_comboRhythm.ComboCount = m_RhythmResult.ComnoCount.Value;

        ContinuousBeatBonus bonus = CRhythmMatch.CalcComboBonus_RhythmMode(m_RhythmResult.ComnoCount.Value);
        if (bonus >= ContinuousBeatBonus.Lv4)
        {
            m_effectLongPressLine.SetActive(true);
            m_EffectCombo.SetActive(true);
            m_NeedShowVerticalLine = true;
        }
		else if ( bonus >= ContinuousBeatBonus.Lv3 )
		{
			m_effectLongPressLine.SetActive ( true ) ;
			m_EffectCombo.SetActive ( false ) ;
			m_NeedShowVerticalLine = true ;
		}
		else
		{
			m_effectLongPressLine.SetActive(false);
            m_EffectCombo.SetActive(false);
            m_NeedShowVerticalLine = false;
        }
    }

	// -----------------------------------------------------------------------
    /// <summary>
    /// 获取当前队首节拍.
    /// </summary>
    /// <returns>The first beat.</returns>
    RhythmBall CurrentFirstBall( )
    {
        RhythmBall ballRhythm = null;
		if ( m_queueUsingBalls.Count > 0 )
        {
			ballRhythm = m_queueUsingBalls.Peek( );
        }
        return ballRhythm;
    }

    /// <summary>
    /// 计算节拍与检测点之间的偏移
    /// </summary>
    /// <returns>The offset.</returns>
    /// <param name="ballRhythm">Beat node.</param>
    float CalcOffset( RhythmBall ballRhythm )
    {
        float fOffset = 0.0f;
		if ( null != ballRhythm )
        {
			fOffset = ballRhythm.transform.position.x - m_BallCheckPos.position.x;
        }
        return fOffset;
    }

    /// <summary>
    /// Maps a screen position to world space through the UI camera.
    /// </summary>
    public Vector3 ConvertOperatorToUI( Vector3 pos )
    {
        return cameraUI.ScreenToWorldPoint( pos );
    }

	// -----------------------------------------------------------------------
	RhythmBall GetRhythmBall( RhythmBallType ballType )
	{
		if ( !CRhythmBallType.IsValid ( ballType ) )
		{
			return null;
		}

		RhythmBall ballRhythm = null;
		if ( m_dicBallStorage [ ballType ].Count > 0 )
		{
			ballRhythm = m_dicBallStorage [ ballType ].Dequeue ( );
			ballRhythm.ResetData ( );
		}
		else
		{
			ballRhythm = CreateRhythmBall ( ballType );
		}
		if ( null != ballRhythm )
		{
			m_queueUsingBalls.Enqueue( ballRhythm );
            m_queueHighLightBalls.Enqueue(ballRhythm);
			ballRhythm.gameObject.SetActive ( true );
		}

        return ballRhythm;
    }

    /// <summary>
    /// The prefab array is indexed by the type's value minus one. The operator callback is
    /// subscribed only here, on creation, so a ball reused from the pool keeps that one
    /// subscription.
    /// </summary>
    RhythmBall CreateRhythmBall( RhythmBallType ballType )
    {
		if ( !CRhythmBallType.IsValid ( ballType ) )
		{
			return null;
		}

		GameObject prefab = m_arrBallPrefab [ ( int )ballType - 1 ];
		GameObject newBallObject = ( GameObject )Instantiate ( prefab, prefab.transform.position, prefab.transform.rotation);
		if ( null == newBallObject )
		{
			return null;
		}
        // Setting the parent keeps the world position taken from the prefab, and the scale is then
        // forced to BallShowScale.
        newBallObject.transform.parent = m_BallParent.transform;
        newBallObject.transform.localScale = Vector3.one*CRhythmMode.BallShowScale;

		RhythmBall ballRhythm = newBallObject.GetComponent< RhythmBall > ( );
		if ( null != ballRhythm )
		{
			if ( ballRhythm.CreateOperator ( ) )
			{
				ballRhythm.BallOperator.callBackOperatorOver += ProcOperatorOver;
			}
		}
        return ballRhythm;
    }

    /// <summary>
    /// 音珠释放后，回收到对应的缓冲队列
    /// </summary>
    /// <param name="ballRhythm">节拍对象</param>
    void ReleaseRhythmBall( RhythmBall ballRhythm )
    {
        if ( null == ballRhythm )
        {
            return;
        }
        // 先从使用中队列去除
		if ( ballRhythm == m_queueUsingBalls.Peek( ) )
        {
			m_queueUsingBalls.Dequeue( );
        }
		ballRhythm.gameObject.SetActive( false );

		m_ControlShow.SetShow(false);
		// 回收音珠
		m_dicBallStorage[ ballRhythm.BallType ].Enqueue( ballRhythm );
    }

	/// <summary>
	/// Accepts only ranks strictly between None and Max; anything else returns null.
	/// </summary>
	RhythmRankFx GetResultRank( BeatResultRank resultRank )
	{
        if ((int)resultRank <= (int)BeatResultRank.None || resultRank >= BeatResultRank.Max)
		{
			return null;
		}
		RhythmRankFx rankFx = null;
        if (m_dicRankStorage[resultRank].Count > 0)
		{
            rankFx = m_dicRankStorage[resultRank].Dequeue();
            rankFx.gameObject.SetActive( true );
		}
		else
		{
			rankFx = CreateResultRank( resultRank );
		}
		return rankFx;
    }

    RhythmRankFx CreateResultRank( BeatResultRank resultRank )
    {
		if ( (int)resultRank <= (int)BeatResultRank.None || resultRank >= BeatResultRank.Max )
		{
			return null;
		}

        // Prefab index is the rank's value minus one. The effect is placed at the rank parent's
        // origin.
        GameObject prefab = m_arrRankPrefab[(int)resultRank - 1];
        GameObject newRankObject = (GameObject)Instantiate(prefab);
        if (null == newRankObject)
        {
			return null;
        }

        newRankObject.transform.parent = m_RankParent.transform;
		newRankObject.layer = 31;		// for UI.Camera
		newRankObject.transform.localScale = Vector3.one;
		newRankObject.transform.localPosition = Vector3.zero;

		return newRankObject.GetComponent< RhythmRankFx > ( );
    }

    /// <summary>
    /// Plays the effect at the rank parent, waits its Duration, then stops it and returns it to the
    /// pool. Nothing happens if no effect is available for the rank.
    /// </summary>
    IEnumerator PlayRankFx( BeatResultRank rank )
    {
		RhythmRankFx rankFx = GetResultRank( rank );
		if ( null != rankFx )
		{
			Vector3 vecPos = m_RankParent.transform.position;
			rankFx.PlayInPostion ( vecPos );
			yield return new WaitForSeconds ( rankFx.Duration );	// 播一轮动画

			rankFx.Stop ( );
			ReleaseRanks ( rankFx );
		}
    }

    void ReleaseRanks( RhythmRankFx rankFx )
    {
		if ( null == rankFx )
		{
			return;
		}
		// 隐藏
		rankFx.gameObject.SetActive( false );
		// 回收
        m_dicRankStorage[rankFx.ResultRank].Enqueue(rankFx);
    }

    #region 操作手型检测

	/// <summary>
	/// Each slot receives this component.
	/// </summary>
	void _InitData_FingerInfo( )
	{
		for ( int i = 0; i < CRhythmMode.OperatorFingerMax; i++ )
		{
			m_dicFingerInfo.Add ( i, new CRhythmFingerInfo ( this ) );
		}
	}

	/// <summary>
	/// Finds the slot currently touching with the given touch id, or returns null.
	/// </summary>
	CRhythmFingerInfo GetFingerInfo_Touching ( int nTouchID )
	{
		for ( int i = 0; i < CRhythmMode.OperatorFingerMax; i++ )
		{
			if ( m_dicFingerInfo [ i ].IsTouching ( ) && m_dicFingerInfo [ i ].m_nTouchID == nTouchID )
			{
				return m_dicFingerInfo [ i ];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the lowest-numbered slot that is not touching, or null if all are busy.
	/// </summary>
	CRhythmFingerInfo GetFingerInfo_Free ( )
	{
		for ( int i = 0; i < CRhythmMode.OperatorFingerMax; i++ )
		{
			if ( !m_dicFingerInfo [ i ].IsTouching ( ) )
			{
				return m_dicFingerInfo [ i ];
			}
		}
		return null;
	}
	#endregion

	/// <summary>
	/// 创建点击特效.
	/// </summary>
	/// <returns>The click effect.</returns>
	/// <param name="effectType">Effect type.</param>
	public GameObject CreateClickEffect( RhythmClickEffect effectType )
	{
		if ( ( int )effectType < 0 || ( int )effectType >= 3 )
		{
			Debug.LogError( "CreateClickEffect error: Invalid click effect type = " + effectType.ToString( ) );
			return null;
		}

		GameObject prefab = m_arrClickEffectPrefab [ ( int )effectType ];
		GameObject newClickEffect = ( GameObject )Instantiate ( prefab );
		if ( null == newClickEffect )
		{
			return null;
		}

		newClickEffect.transform.parent = m_ClickEffectParent.transform;
		newClickEffect.layer = 31;		// for UI.Camera
		newClickEffect.transform.localScale = Vector3.one;
		newClickEffect.transform.localPosition = Vector3.zero;
		//  !!!!!!!!先隐藏，不知道为什么设定时间是10S的alpha动画会在手抬起之前就又一次播放了，导致效果重复
		newClickEffect.SetActive ( false );
		return newClickEffect;
	}

    /// <summary>
    /// 销毁前清理手指
    /// </summary>
	void ClearFingerInfo( )
	{
		for ( int i = 0; i < CRhythmMode.OperatorFingerMax; i++ )
		{
            m_dicFingerInfo[i].ClearData();
		}
	}

	void OnDestroy( )
	{
        
	}

	//----------------------------------------------------------------------------
	/// <summary>
	/// 输出日志.
	/// </summary>
	/// <param name="strLog">String log.</param>
	public static void OutputDebugLog( string strLog )
	{
		Debug.LogWarning( strLog );
	}

    /// <summary>
    /// Hides the rank effect and every click effect under their shared parent.
    /// </summary>
    public void OnMatchEnd()
    {
        m_RankEffect.SetActive(false);
        m_ClickEffectParent.SetActive(false);
    }

    /// <summary>
    /// Only the head of the highlight queue is tested. Once its x drops below the highlight point,
    /// it plays its animation and leaves the queue, so each update releases at most one ball.
    /// </summary>
    private void CheckEnterHighLightPos(RhythmBall ballRhythm)
    {
        float fOffset = 0.0f;
        if (null != ballRhythm)
        {
            fOffset = ballRhythm.transform.position.x - m_BallHighlightPos.position.x;
            
            if (fOffset < 0.0f)
            {
                if (ballRhythm == m_queueHighLightBalls.Peek())
                {
                    ballRhythm.OnPlayHighLightAni();
                    m_queueHighLightBalls.Dequeue();
                }
            }
        }
    }

    private RhythmBall CurrentHighLightRhythmball()
    {
        if (m_queueHighLightBalls.Count > 0)
        {
            return m_queueHighLightBalls.Peek();
        }
        return null;
    }

    /// <summary>
    /// The effect position the operator gives is flattened to z 0, projected to the screen by the
    /// operator camera, then lifted back into UI space. All effects are hidden first, so only the
    /// one for this beat shows.
    /// </summary>
    private void ShowResultEffect(BeatResultRank rank,RhythmBall ballRhythm)
    {
        Vector3 ballpos = ballRhythm.BallOperator.GetShowEffectPos();
        ballpos.z = 0;
        Vector3 uiPos = cameraOpeartor.WorldToScreenPoint(ballpos);
        Vector3 UIworldPos = cameraUI.ScreenToWorldPoint(uiPos);

        HideAllEffect();
        // Bad and lower ranks show the fail effect, but only for types before LongPress.
        if (rank <= BeatResultRank.Bad)
        {
            if (ballRhythm.BallType < RhythmBallType.LongPress)
            {
                m_effectFail.transform.position = UIworldPos;
                m_effectFail.SetActive(true);
            }
        }
        else 
        {
            bool showEffect = ballRhythm.BallOperator.NeedShowEffect();
            if (showEffect == true)
            {
                // The success effect is chosen by the type's value minus one. Example: a type with
                // value 3 uses element 2, and a null element shows nothing.
                int effectindex = (int)ballRhythm.BallType -1; //效果先for循环轮询的，这边减1
                
        
                for (int i = 0; i < m_effectSuccess.Length; i++)
                {
                    if (i == effectindex&&m_effectSuccess[i] != null)
                    {
                        m_effectSuccess[i].transform.position = UIworldPos;
                        m_effectSuccess[i].SetActive(true);
                    }
                }
            }
        }
    }

    void HideAllEffect()
    {
        m_effectFail.SetActive(false);
        for (int i = 0; i < m_effectSuccess.Length; i++)
        {
            if (m_effectSuccess[i] != null)
            {
                m_effectSuccess[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The operator view and the rank effect are hidden when a round is over.
    /// </summary>
    void OnRoundOver()
    {
		ShowOpertorCamera ( false );
		m_RankEffect.SetActive ( false );
    }
}
