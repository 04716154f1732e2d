/*
 * Runs a tutorial beat match of up to three rounds. OnMatchPrepare computes hit ranges and builds
 * a grid of balls. Each round moves a timeline from m_TimeLineBegin to the right. Round operators
 * are added in order and each one is enabled when the previous one reports OpStepOver. The round
 * closes with a rank either when the drum is hit (OnDrumBeat) or when the timeline passes
 * m_TimeLineEnd. CloseRound broadcasts the rank, finishes the operators, returns the lines to
 * their pool and hands control back to m_Match. Lines and end-effect particles are pooled in
 * paired unused/using lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideAnimation : MonoBehaviour
{
	/// <summary>
	/// Balls per row. The grid holds two rows, so mBallArr has twice this many entries.
	/// </summary>
	private const int MaxBallNum = 6;

	[SerializeField]
	private Camera m_Camera;

	[SerializeField]
	private GuideMatch m_Match;
	[SerializeField]
	private GuideSound m_Sound;

	[SerializeField]
	private GameObject m_BallCaptain;

	[SerializeField]
	private Transform m_BallPosLT;
	[SerializeField]
	private Transform m_BallPosRB;
	[SerializeField]
	private Transform m_BallRotT2B;
	[SerializeField]
	private Transform m_BallRotB2T;
	[SerializeField]
	private Transform m_BallRotT2T;

	[SerializeField]
	private GameObject m_BallPreb;
	[SerializeField]
	private GameObject m_LinePreb;

	[SerializeField]
	private GameObject m_TimeLine;

	[SerializeField]
	private GameObject m_TimeLineSharp;

	/// <summary>
	/// Timeline speed in world units per second, applied in Update.
	/// </summary>
	private float mTimeLineSpeed = 0.75f;

	[SerializeField]
	private PlayMakerFSM m_TimeLineEffect;

	[SerializeField]
	private Transform m_TimeLineBegin;

	[SerializeField]
	private Transform m_TimeLineEnd;

	[SerializeField]
	private Transform m_CheckLine;
	[SerializeField]
	private Transform m_CheckEdgeRight;

	[SerializeField]
	private GuideDrumBeat m_DrumBeatBtn;

	/// <summary>
	/// Set to 1, 2 or 3 by FirstRound, SecondRound or ThirdRound. Round 1 has no drum timing and
	/// shows no rank animation.
	/// </summary>
	private int mRoundIndex;
	private bool mRoundOpen;
	/// <summary>
	/// True once the last round operator has finished; SecondRound sets it directly because that
	/// round has no operators.
	/// </summary>
	private bool mOpFinish;

	/// <summary>
	/// Half-widths around m_CheckLine, filled in by OnMatchPrepare.
	/// </summary>
	private float mTotalRange;
	private float mPerfectRange;
	private float mCoolRange;
	private float mGoodRange;

	private Animation mPlayingRankAni;

	[SerializeField]
	private Animation[] m_RoundRankAni;

	[SerializeField]
	private ParticleSystem m_EndSuccessPS;
	[SerializeField]
	private ParticleSystem m_EndFailurePS;

	void Start()
	{
		if(m_Camera != null)
		{
			float scaleW = 800f / Screen.width;
			float scaleH = 480f / Screen.height;
			// Equals (800/W)/(480/H). For example, 1280x720 gives 0.625/0.6667 = 0.9375.
			m_Camera.orthographicSize = 1.0f * scaleW / scaleH;
		}
	}

	void Update()
	{
		if(mRoundOpen)
		{
			float deltaT = Time.deltaTime * mTimeLineSpeed;


			Vector3 dest = m_TimeLine.transform.position;
			dest.x = m_TimeLine.transform.position.x + deltaT;
			m_TimeLine.transform.position = dest;

			// In rounds 2 and 3 the drum handle is shown only while the timeline is within
			// ±mTotalRange of the check line.
			if(mRoundIndex != 1)
			{
				float curRange = m_TimeLine.transform.position.x - m_CheckLine.position.x;
				if(curRange<(-mTotalRange) ||
				   curRange>mTotalRange)
				{
					m_DrumBeatBtn.Handle.gameObject.SetActive(false);
				}
				else
				{
					m_DrumBeatBtn.Handle.gameObject.SetActive(true);
				}
			}
			
			// Reaching the end without a drum hit closes the round. In round 1 the result depends
			// only on whether every operator has finished.
			if(m_TimeLine.transform.position.x > m_TimeLineEnd.position.x)
			{
				// time out
				if(mRoundIndex == 1)
				{
					if(mOpFinish)
					{
						CloseRound(BeatResultRank.Perfect);
					}
					else
					{
						CloseRound(BeatResultRank.Miss);
					}
				}
				else
				{
					CloseRound(BeatResultRank.Miss);
				}
			}
		}
	}

	private List<GuideLine> mUnuselines = new List<GuideLine>();
	private List<GuideLine> mUsinglines = new List<GuideLine>();
	/// <summary>
	/// Takes the oldest pooled line if one exists, or otherwise instantiates a new inactive one
	/// under m_BallCaptain on layer 31. Either way the line is tracked in mUsinglines until
	/// CloseRound returns it.
	/// </summary>
	private GuideLine ObtainLine()
	{
		GuideLine handle = null;
		if(mUnuselines.Count>0)
		{
			handle = mUnuselines[0];
			mUnuselines.RemoveAt(0);
			mUsinglines.Add(handle);
		}
		else
		{
			GameObject gameObj = (GameObject)Object.Instantiate(m_LinePreb);
			gameObj.name = "Line";
			gameObj.transform.parent = m_BallCaptain.transform;
			gameObj.transform.localScale = Vector3.one;
			gameObj.layer = 31;
			gameObj.SetActive(false);
			
			handle = gameObj.GetComponent<GuideLine>();
			mUsinglines.Add(handle);
		}
		return handle;
	}

	private List<GuideOperator> mRoundOperators = new List<GuideOperator>();
	private void AddRoundOperator(GuideOperator op)
	{
		if(op != null)
		{
			// OpStep is the operator's position in the list, and OpStepOver uses it to enable the
			// next operator.
			op.OpStep = mRoundOperators.Count;
			op.Prepare();
			mRoundOperators.Add(op);
		}
	}
	private void ClearRoundOperator(BeatResultRank rank)
	{
		for(int i = 0, nCount = mRoundOperators.Count; i<nCount; i++)
		{
			mRoundOperators[i].Finish(rank);
		}
		// Operators are dropped after Finish, so each round that needs balls must call
		// SetMatchBall again.
		mRoundOperators.Clear();
	}

	private void CloseRound(BeatResultRank rank)
	{
		// SendMessage also reaches this component's own OnBeatResult, which shows the rank
		// animation.
		gameObject.SendMessage("OnBeatResult",rank,SendMessageOptions.DontRequireReceiver);

		if(m_DrumBeatBtn != null)	m_DrumBeatBtn.EnableClick = false;

		ClearRoundOperator(rank);
		mRoundOpen = false;

		mOpFinish = false;
		// Lines are recycled for the next ObtainLine; their shutdown is left to the operators'
		// Finish.
		mUnuselines.AddRange(mUsinglines);
		mUsinglines.Clear();

		m_TimeLine.SetActive(false);

		if(rank == BeatResultRank.Miss)
		{
			StartCoroutine(m_Match.PlayerMiss());
		}
		else
		{
			StartCoroutine(m_Match.PlayerDone());
		}
	}
	
	/// <summary>
	/// Called by GuideDrumBeat through SendMessage. The timeline is hidden even when no round is
	/// open.
	/// </summary>
	private void OnDrumBeat()
	{
		m_TimeLine.SetActive(false);

		if(mRoundOpen)
		{
			if(m_DrumBeatBtn != null)
			{
				m_DrumBeatBtn.PlayDrumBeating();
				m_DrumBeatBtn.Handle.gameObject.SetActive(false);
			}

			if(m_TimeLineEffect != null)
			{
				Vector3 dest = m_TimeLineEffect.gameObject.transform.position;
				// The click effect is moved to the timeline's x so that it appears where the hit
				// happened.
				dest.x = m_TimeLine.transform.position.x;
				m_TimeLineEffect.gameObject.transform.position = dest;
				m_TimeLineEffect.gameObject.SetActive(true);
				m_TimeLineEffect.SendEvent("clickeffect");
			}

			// Hitting before every operator has finished counts as a Miss, whatever the timing.
			if(mOpFinish)
			{
				BeatResultRank rank = CheckResult();
				CloseRound(rank);
			}
			else
			{
				CloseRound(BeatResultRank.Miss);
			}
		}
	}

	private BeatResultRank CheckResult()
	{
		BeatResultRank rank = BeatResultRank.None;

		// Signed offset from the check line, checked from the narrowest band outward. With
		// mTotalRange 1.3 the bands are 0.3, 0.7 and 1.1, so an offset of 0.5 gives Cool, -1.2
		// gives Bad and 1.5 gives Miss.
		float xRange = m_TimeLine.transform.position.x - m_CheckLine.position.x;
		if(xRange >= (-mPerfectRange) && xRange <= mPerfectRange)
		{
			rank = BeatResultRank.Perfect;
		}
		else if(xRange >= (-mCoolRange) && xRange <= mCoolRange)
		{
			rank = BeatResultRank.Cool;
		}
		else if(xRange >= (-mGoodRange) && xRange <= mGoodRange)
		{
			rank = BeatResultRank.Good;
		}
		else if(xRange >= (-mTotalRange) && xRange <= mTotalRange)
		{
			rank = BeatResultRank.Bad;
		}
		else
		{
			rank = BeatResultRank.Miss;
		}
		
		return rank;
	}

	private void OnBeatResult(BeatResultRank rank)
	{
		// The animation index is the rank's numeric value minus one. Ranks beyond the array length
		// show nothing.
		int index = (int)rank-1;
		if(index < m_RoundRankAni.Length)
		{
			if(mRoundIndex != 1)
			{
				// Only one rank animation is visible at a time; the previous one is stopped and
				// hidden first.
				if(mPlayingRankAni != null)
				{
					mPlayingRankAni.Stop();
					mPlayingRankAni.gameObject.SetActive(false);
				}

				mPlayingRankAni = m_RoundRankAni[index];
				mPlayingRankAni.gameObject.SetActive(true);
				mPlayingRankAni.Play();
			}
		}
	}

	private GuideBall[] mBallArr;
	/// <summary>
	/// Builds the same two operators for each ball round. The first is a single tap on mBallArr[1].
	/// The second groups mBallArr[2] with a line. It also returns the end effects of the previous
	/// round to their pools.
	/// </summary>
	private void SetMatchBall()
	{
		// ball 0
		GuideSingleOp op0 = new GuideSingleOp();
		mBallArr[1].ClickCount = 1;
		op0.Ani = this;
		op0.Sound = m_Sound;
		op0.OpElement = mBallArr[1];
		op0.HasGuide = true;
		AddRoundOperator(op0);
		
		// ball 1
		GuideMultiOp op1 = new GuideMultiOp();
		GuideBall dest = mBallArr[2];
		dest.ClickCount = 1;
		op1.AddElement(dest);
		
		GuideBall start = mBallArr[5];
		start.ClickCount = 1;
		
		Vector3 destPos = start.transform.position;
		Vector3 startPos = dest.transform.position;
		
		GuideLine line = ObtainLine();
		if(line != null)
		{
			Quaternion rand = line.transform.rotation;
			// The line rotation comes from comparing the heights of mBallArr[2] and mBallArr[5]:
			// equal heights give T2T, a higher mBallArr[2] gives T2B, and otherwise B2T.
			if(Mathf.Approximately(startPos.y,destPos.y))
			{
				rand = m_BallRotT2T.rotation;
			}
			else if(startPos.y > destPos.y)
			{
				rand = m_BallRotT2B.rotation;
			}
			else
			{
				rand = m_BallRotB2T.rotation;
			}
			
			line.transform.position = startPos;
			line.transform.rotation = rand;
			op1.AddElement(line);
		}
		
		op1.Ani = this;
		op1.Sound = m_Sound;
		op1.HasGuide = true;
		AddRoundOperator(op1);
		
		mUnusedEndFailure.AddRange(mUsingEndFailure);
		mUsingEndFailure.Clear();
		
		mUnusedEndSuccess.AddRange(mUsingEndSuccess);
		mUsingEndSuccess.Clear();
	}

	public void OnMatchPrepare()
	{
		// The total range is the distance from the check line to the right edge, split into
		// thirteenths: Perfect is 3/13, Cool 7/13 and Good 11/13.
		float totalRange = Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckLine.position.x);
		mTotalRange = totalRange;
		mPerfectRange = mTotalRange*3f/13f;
		mCoolRange = mTotalRange * 7f/13f;
		mGoodRange = mTotalRange * 11f/13f;

		m_DrumBeatBtn.EnableClick = false;

		mBallArr = new GuideBall[MaxBallNum*2];

		// Horizontal spacing for the 6 columns. For example, LT.x = -2.5 and RB.x = 2.5 give a
		// spacing of 1 and columns at -2.5 to 2.5.
		float len = (m_BallPosRB.position.x - m_BallPosLT.position.x)/(MaxBallNum - 1);

		for(int i = 0; i<MaxBallNum; i++)
		{
			Vector3 pos = m_BallPosLT.position;
			pos.z = -0.5f;

			// Even indices hold the upper row at LT height, and odd indices hold the lower row at
			// RB height.
			int index = 2*i;
			pos.x += len * i;

			// up ball
			GameObject ball = new GameObject();
			ball.name = "Up" + i.ToString();
			ball.transform.parent = m_BallCaptain.transform;
			ball.transform.position = pos;
			ball.transform.localScale = Vector3.one;
			ball.layer = 31;

			GameObject gameObj = (GameObject)Object.Instantiate(m_BallPreb);
			gameObj.name = "Ball";
			gameObj.transform.parent = ball.transform;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			gameObj.layer = 31;
			gameObj.SetActive(false);
			mBallArr[index] = gameObj.GetComponent<GuideBall>();
			// This overrides the zero local position set above, offsetting each ball in depth by
			// index*2 under its holder.
			mBallArr[index].transform.localPosition = new Vector3(0f, 0f, index*2);



			index = 2*i + 1;
			pos.y = m_BallPosRB.position.y;
			
			// down ball
			ball = new GameObject();
			ball.name = "Down" + i.ToString();
			ball.transform.parent = m_BallCaptain.transform;
			ball.transform.position = pos;
			ball.transform.localScale = Vector3.one;
			ball.layer = 31;
			
			gameObj = (GameObject)Object.Instantiate(m_BallPreb);
			gameObj.name = "Ball";
			gameObj.transform.parent = ball.transform;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			gameObj.layer = 31;
			gameObj.SetActive(false);
			
			GuideBall handle = gameObj.GetComponent<GuideBall>();
			mBallArr[index] = handle;
			mBallArr[index].transform.localPosition = new Vector3(0f, 0f, index*2);
		}
	}
	
	public void FirstRound()
	{
		mRoundIndex = 1;
		m_TimeLine.SetActive(true);
		m_TimeLineSharp.SetActive(false);

		Vector3 pos = m_TimeLine.transform.position;
		pos.x = m_TimeLineBegin.position.x;
		m_TimeLine.transform.position = pos;
		
		SetMatchBall();
		mRoundOpen = true;
		mOpFinish = false;
		// Operators are enabled one at a time; the rest follow through OpStepOver.
		mRoundOperators[0].Enable();

		// In round 1 the drum cannot be clicked, so the round ends only when the timeline times
		// out.
		m_DrumBeatBtn.EnableClick = false;
	}

	public void SecondRound()
	{
		mRoundIndex = 2;
		m_TimeLine.SetActive(true);
		m_TimeLineSharp.SetActive(true);

		Vector3 pos = m_TimeLine.transform.position;
		pos.x = m_TimeLineBegin.position.x;
		m_TimeLine.transform.position = pos;

		mRoundOpen = true;
		// Round 2 has no ball operators, so only the drum timing decides the rank.
		mOpFinish = true;

		m_DrumBeatBtn.EnableClick = true;
	}

	public void ThirdRound()
	{
		mRoundIndex = 3;
		m_TimeLine.SetActive(true);
		m_TimeLineSharp.SetActive(true);

		Vector3 pos = m_TimeLine.transform.position;
		pos.x = m_TimeLineBegin.position.x;
		m_TimeLine.transform.position = pos;
		
		SetMatchBall();
		mRoundOpen = true;
		mOpFinish = false;
		mRoundOperators[0].Enable();

		m_DrumBeatBtn.EnableClick = true;
	}

	public void OpStepOver(int opStep)
	{
		// Out-of-range steps are ignored. The last step marks the round's operations as finished.
		if(opStep >= 0 && opStep < mRoundOperators.Count)
		{
			if(opStep == (mRoundOperators.Count-1))
			{
				mOpFinish = true;
			}
			else
			{
				mRoundOperators[opStep + 1].Enable();
			}
		}
	}

	#region Fail & Success Effect
	private List<ParticleSystem> mUnusedEndFailure = new List<ParticleSystem>();
	private List<ParticleSystem> mUsingEndFailure = new List<ParticleSystem>();
	private List<ParticleSystem> mUnusedEndSuccess = new List<ParticleSystem>();
	private List<ParticleSystem> mUsingEndSuccess = new List<ParticleSystem>();

	private ParticleSystem ObtainEndSuccess()
	{
		ParticleSystem handle = null;
		if(mUnusedEndSuccess.Count>0)
		{
			handle = mUnusedEndSuccess[0];
			mUnusedEndSuccess.RemoveAt(0);
			mUsingEndSuccess.Add(handle);
		}
		else
		{
			ParticleSystem ps = (ParticleSystem)Object.Instantiate(m_EndSuccessPS);
			ps.name = "EndSuccess";
			ps.transform.parent = m_BallCaptain.transform;
			ps.transform.localScale = Vector3.one;
			ps.Stop();

			handle = ps;
			mUsingEndSuccess.Add(handle);
		}

		return handle;
	}
	
	private ParticleSystem ObtainEndFailure()
	{
		ParticleSystem handle = null;
		if(mUnusedEndFailure.Count>0)
		{
			handle = mUnusedEndFailure[0];
			mUnusedEndFailure.RemoveAt(0);
			mUsingEndFailure.Add(handle);
		}
		else
		{
			ParticleSystem ps = (ParticleSystem)Object.Instantiate(m_EndFailurePS);
			ps.name = "EndFailure";
			ps.transform.parent = m_BallCaptain.transform;
			ps.transform.localScale = Vector3.one;
			ps.Stop();
			
			handle = ps;
			mUsingEndFailure.Add(handle);
		}
		
		return handle;
	}

	/// <summary>
	/// Each effect is moved out of m_BallCaptain to this object's parent before it plays. It stays
	/// in the using list until the next SetMatchBall.
	/// </summary>
	public void PlayEndFailure(Vector3 pos)
	{
		ParticleSystem ps = ObtainEndFailure();
		ps.transform.position = pos;
		ps.transform.parent = gameObject.transform.parent;
		ps.Play();
	}
	
	public void PlayEndSuccess(Vector3 pos)
	{
		ParticleSystem ps = ObtainEndSuccess();
		ps.transform.position = pos;
		ps.transform.parent = gameObject.transform.parent;
		ps.Play();
	}
	#endregion
}
