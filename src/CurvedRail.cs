/*
 * Builds a path of three-point curves from the Locators array and maps a normalized t in [0,1] to
 * a world position along it. Reset rebuilds the segment list from Locators. For each curve it
 * stores the curve's own length and the running total, then links neighbouring curves.
 * GetPositionAtT picks a curve by comparing t times the total length with those running totals,
 * then rescales t into that curve. In edit mode the gizmo code calls Reset on every draw, so added
 * or moved locators show up at once.
 */
using UnityEngine;
using System.Collections.Generic;  // Needed for Lists
 
public class CurvedRail : Rail 
{
	/// <summary>
	/// The t that GetStartingTValue hands to movers; in edit mode a blue sphere marks where it
	/// lands.
	/// </summary>
	public float mfDefaultT;
	public Vector3 EditorOnly_DefaultTWorldPos;

	/// <summary>
	/// Read in steps of two, so consecutive curves share an end locator: 3 locators give one curve,
	/// 5 give two (0-1-2 and 2-3-4). An even count leaves the last locator out of CreateSegments
	/// and stops DrawCurve.
	/// </summary>
	public Locator[] Locators = new Locator[0];

	public string Description = string.Empty;
	
	/// <summary>
	/// Sum of all segment lengths, used as the divisor for every global t.
	/// </summary>
	float mTotalLength;
	
	List<Segment> mSegments = new List<Segment>();
	
	public CurvedRail()
	{
	}

	public override void Initialize()
	{
		Reset();
	}

	public void Reset()
	{
		mSegments = new List<Segment>();
		mTotalLength = 0.0f;
		// 1 segment has three locators
		// 2 segments has five locators
		CreateSegments();
	}

	void CreateSegments()
	{
		mTotalLength = 0.0f;

		// Each pass takes locators i-2, i-1 and i, and mEndLengthWorld becomes the running total:
		// lengths 3 and 1 give end values 3 and 4.
		for (int i = 2; i < Locators.Length; i += 2)
		{
			Segment newSegment = new Segment(Locators[i-2], Locators[i-1], Locators[i]);

			float fLength = CalculateSegmentLength(newSegment);
			mTotalLength += fLength;

			newSegment.mEndLengthLocal = fLength;
			newSegment.mEndLengthWorld = mTotalLength;
			
			mSegments.Add(newSegment);
		}
		
		// Neighbours are linked only with two or more segments; the first gets only a next and the
		// last only a previous. A single segment keeps both null, which
		// CalculateSegmentStartGlobalTValue reads as starting at length 0.
		if (mSegments.Count > 1)
		{
			for (int i = 0; i < mSegments.Count; i++)
			{
				Segment s = mSegments[i];
				if (i == 0)
				{
					s.mNextSegment = mSegments[i+1];
				}
				else if (i == mSegments.Count - 1)
				{
					s.mPreviousSegment = mSegments[i-1];
				}
				else
				{
					s.mNextSegment = mSegments[i+1];
					s.mPreviousSegment = mSegments[i-1];
				}
			}
		}
	}

	/// <summary>
	/// Samples the curve in steps of 0.001 (about a thousand points), adds the squared distance
	/// between successive samples, and returns the square root of that sum. Any null locator makes
	/// the segment count as length 0.
	/// </summary>
	float CalculateSegmentLength(Segment s)
	{
		// shortest way to jump out of here down below
		if (s.mLocators[0] == null || s.mLocators[1] == null || s.mLocators[2] == null)
		{
			return 0.0f;
		}	

		float length = 0.0f;
		float fPointsInCurveToCheckAgainst = 0.001f;
		
		Vector3 PrevPoint = s.mLocators[0].transform.position;
		for (float f = 0.0f; f <= 1.0f; f += fPointsInCurveToCheckAgainst)
		{
		    Vector3 Point = MathHelper.GetPointOnCurveWithoutInfluencePoint( s.mLocators[0].transform.position,
		                                                    s.mLocators[1].transform.position,
		                                                    s.mLocators[2].transform.position,
		                                                    f);
		    Vector3 diff = Point - PrevPoint;
			length += diff.sqrMagnitude;
		    PrevPoint = Point;
		}				
		return Mathf.Sqrt (length);
	}
	
	public override Vector3 GetPositionAtT(float t)
	{
		// Clamping pins values outside [0,1] to the ends.
		t = Mathf.Clamp (t, 0.0f, 1.0f);
		float fLengthCheck = mTotalLength * t;
		
		Segment SegmentWeNeed = null;
		// The first segment whose running end length reaches t's share of the total owns that t.
		foreach (Segment s in mSegments)
		{
			if (s.mEndLengthWorld >= fLengthCheck)
			{
				SegmentWeNeed = s;
				break;
			}
		}
		
		float fSegmentStartGlobalTValue = CalculateSegmentStartGlobalTValue(SegmentWeNeed);
		float fSegmentEndGlobalTValue = CalculateSegmentEndGlobalTValue(SegmentWeNeed);
		// Example: segment lengths 3 and 1 (total 4) and t = 0.5 give a check of 2, which picks
		// the first segment. That segment spans global t 0 to 0.75, so its local t is 1 - (0.75 -
		// 0.5) / 0.75 = 0.667.
		float fGlobalAllocationSoWeCanScale = fSegmentEndGlobalTValue - fSegmentStartGlobalTValue;
		float fGlobalTDiff = fSegmentEndGlobalTValue - t;

		// figure out our true t
		float fTruet = 1.0f - (fGlobalTDiff / fGlobalAllocationSoWeCanScale);

		Vector3 pos = MathHelper.GetPointOnCurveWithoutInfluencePoint(	SegmentWeNeed.mLocators[0].transform.position,
																		SegmentWeNeed.mLocators[1].transform.position,
																		SegmentWeNeed.mLocators[2].transform.position,
																		fTruet);

		return pos;
	}

	/// <summary>
	/// Global t where s begins: the previous segment's running end divided by the total, or 0 for
	/// the first segment.
	/// </summary>
	public float CalculateSegmentStartGlobalTValue(Segment s)
	{
		float fLengthStart = 0.0f;
		float fGlobalTAtStartPos = 0.0f;
		if (s.mPreviousSegment == null)
		{
			fLengthStart = 0.0f;
		}
		else 
		{
			fLengthStart = s.mPreviousSegment.mEndLengthWorld;
		}
		fGlobalTAtStartPos = fLengthStart / mTotalLength;
		
		return fGlobalTAtStartPos;
	}
	
	public float CalculateSegmentEndGlobalTValue(Segment s)
	{
		return s.mEndLengthWorld / mTotalLength;
	}
	
	public override float GetStartingTValue()
	{
		return mfDefaultT;
	}
	
	public void OnDrawGizmos()
    {
		DrawGizmo(Color.white);
    }
	
	public void OnDrawGizmosSelected()
    {
		DrawGizmo (Color.yellow);
	}
	
	/// <summary>
	/// Needs at least two locators; DrawCurve adds its own odd-count check.
	/// </summary>
	public void DrawGizmo (Color color)
	{
        if (Locators == null || Locators.Length <= 1)
        {
			return;
        }
		
		Gizmos.color = color;
				
		DrawCurve();
    }

	public void DrawCurve()
	{
		// A bitwise and with 1 gives 1 for odd counts, and only odd counts form whole three-point
		// curves.
		int iRemainder = Locators.Length & 1;
		
		if (iRemainder != 1)
		{
			return;	
		}
		
		float fPointsInCurveToCheckAgainst = 0.01f;
		
		for (int i = 2; i < Locators.Length; i += 2)
		{
			Vector3 PrevPoint = Vector3.zero;
			PrevPoint = Locators[i-2].GetPosition();
		
			// A step of 0.01 draws about a hundred line pieces per curve.
			for (float f = 0.0f; f <= 1.0f; f += fPointsInCurveToCheckAgainst)
			{
				if (Locators[i-2] == null || Locators[i-1] == null || Locators[i] == null)
				{
					continue;
				}

				Vector3 Point = MathHelper.GetPointOnCurveWithoutInfluencePoint(Locators[i-2].GetPosition(),
		                                                    		Locators[i-1].GetPosition(),
		                                                    		Locators[i].GetPosition(),
		                                                    		f);

		    	Gizmos.DrawLine(PrevPoint, Point);
				PrevPoint = Point;
			}			
		}
		
		// Edit mode only: rebuilds the segments on each draw so the marker tracks edited locators,
		// then draws the default-t position.
		if (Application.isPlaying == false)
		{
			Gizmos.color = Color.blue;
			Reset(); // for when we are adding points
			EditorOnly_DefaultTWorldPos = GetPositionAtT(mfDefaultT);
			Gizmos.DrawSphere(EditorOnly_DefaultTWorldPos, 0.1f);
		}
	}
	
	/// <summary>
	/// One three-point piece; mEndLengthLocal is its own length and mEndLengthWorld is the running
	/// total up to its end.
	/// </summary>
	public class Segment
	{
		public const int iPointsInSegment = 3;

		public float mEndLengthLocal;
		public float mEndLengthWorld;

		public List<Locator> mLocators = new List<Locator>();

		public Segment mPreviousSegment;
		public Segment mNextSegment;

		public Segment(Locator p0, Locator p1, Locator p2)
		{
			mLocators.Add(p0);
			mLocators.Add(p1);
			mLocators.Add(p2);
		}
	}
}
