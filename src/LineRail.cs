/*
 * Turns an ordered list of locators into a straight-line path and maps a normalized t in [0,1] to
 * a position and a rotation along it. Reset makes one segment per locator, links neighbours, and
 * stores for each the distance from the previous locator plus the running total. GetPositionAtT
 * and GetRotationAtT find the segment whose running total first reaches t times the total length.
 * They rescale t into that stretch and blend from the previous locator to that segment's locator.
 * Gizmo drawing in edit mode calls Reset each time, so the data follows locator edits.
 */
using UnityEngine;
using System.Collections.Generic;  // Needed for Lists
 
public class LineRail : Rail 
{
	public float mfDefaultT;
	public Vector3 EditorOnly_DefaultTWorldPos;

	/// <summary>
	/// Each locator is one path point, in order; a null entry gives a zero length and is skipped
	/// when drawn.
	/// </summary>
	public Locator[] Locators = new Locator[0];

	public string Description = string.Empty;
	
	float mTotalLength;
	
	List<Segment> mSegments = new List<Segment>();
	
	public LineRail()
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
		CreateSegments();
	}

	void CreateSegments()
	{
		mTotalLength = 0.0f;

		// One segment per locator, so segment i holds Locators[i].
		for (int i = 0; i < Locators.Length; i++)
		{
			Segment newSegment = new Segment(Locators[i]);
			
			mSegments.Add(newSegment);
		}
		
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
		
		// Lengths are computed after linking because each one needs the previous segment. Example:
		// locators at x = 0, 4 and 6 give lengths 0, 4 and 2 and running totals 0, 4 and 6.
		for (int i = 0; i < mSegments.Count; i++)
		{
			Segment s = mSegments[i];
			float fLength = 0.0f;
			// start at the second one because we need two points in order to get a length
			if (i != 0)
			{
				fLength = CalculateSegmentLength (s);
			}
			mTotalLength += fLength;

			s.mEndLengthLocal = fLength;
			s.mEndLengthWorld = mTotalLength;
		}
	}

	/// <summary>
	/// Straight distance between this segment's locator and the previous one (the square root of
	/// the squared distance); it is 0 for the first segment or for a null locator.
	/// </summary>
	float CalculateSegmentLength(Segment s)
	{
		// shortest way to jump out of here down below
		if (s.mLocators[0] == null)
		{
			return 0.0f;
		}	

		// for the first segment return 0
		if (s.mPreviousSegment == null)
		{
			return 0.0f;
		}

		float length = 0.0f;
				
		Vector3 vDiff = s.mLocators[0].transform.position - s.mPreviousSegment.mLocators[0].transform.position;
		length = vDiff.sqrMagnitude;

		return Mathf.Sqrt (length);
	}
	
	public override Vector3 GetPositionAtT(float t)
	{
		t = Mathf.Clamp (t, 0.0f, 1.0f);
		float fLengthCheck = mTotalLength * t;
		
		// special case #1: at the very beggining we should just rerturn the first xform
		if (t == 0.0f)
		{
			return mSegments[0].mLocators[0].GetPosition();
		}
		else if (t == 1.0f)
		{
			// At t = 1 the last locator is returned directly, since it is the only entry of the
			// last segment.
			int iSize = mSegments.Count;
			int iSegmentLocatorCount = mSegments[iSize-1].mLocators.Count;
			return mSegments[mSegments.Count-1].mLocators[iSegmentLocatorCount-1].GetPosition();
		}

		Segment SegmentWeNeed = null;
		// The first segment ends at length 0, so for t above 0 the search normally lands on a
		// later segment, whose stretch starts at the previous locator.
		foreach (Segment s in mSegments)
		{
			if (s.mEndLengthWorld >= fLengthCheck)
			{
				SegmentWeNeed = s;
				break;
			}
		}
		
		// Example with totals 0, 4 and 6 and t = 0.5: the check of 3 picks segment 1, which spans
		// global t 0 to 0.667. Its local t is 1 - (0.667 - 0.5) / 0.667 = 0.75, and the blend from
		// x = 0 to x = 4 gives x = 3.
		float fSegmentStartGlobalTValue = CalculateSegmentStartGlobalTValue(SegmentWeNeed);
		float fSegmentEndGlobalTValue = CalculateSegmentEndGlobalTValue(SegmentWeNeed);
		float fGlobalAllocationSoWeCanScale = fSegmentEndGlobalTValue - fSegmentStartGlobalTValue;
		float fGlobalTDiff = fSegmentEndGlobalTValue - t;

		// figure out our true t
		float fTruet = 1.0f - (fGlobalTDiff / fGlobalAllocationSoWeCanScale);


		Vector3 pos = SegmentWeNeed.mLocators[0].transform.position;

		if (SegmentWeNeed.mPreviousSegment != null)
		{
			pos = (1.0f - fTruet) * SegmentWeNeed.mPreviousSegment.mLocators[0].transform.position + (fTruet) * SegmentWeNeed.mLocators[0].transform.position; 
		}
		else if (SegmentWeNeed.mNextSegment != null)
		{
			// Reached only when the chosen segment has no previous one, which means it is the
			// first; it then blends toward the next locator.
			pos = (1.0f - fTruet) * SegmentWeNeed.mLocators[0].transform.position + (fTruet) * SegmentWeNeed.mNextSegment.mLocators[0].transform.position;
		}

		return pos;
	}
	
	/// <summary>
	/// Uses the same segment search and local t as GetPositionAtT, but slerps between locator
	/// rotations. With no t = 1 case, t = 1 picks the first segment whose running total reaches the
	/// full length, giving local t 1 and that locator's rotation.
	/// </summary>
	public override Quaternion GetRotationAtT(float t)
	{
		t = Mathf.Clamp (t, 0.0f, 1.0f);
		float fLengthCheck = mTotalLength * t;

		// at the very beginning just return the first locator's rotation
		if (t == 0.0f)
		{
			return mSegments[0].mLocators[0].transform.rotation;
		}
		
		Segment SegmentWeNeed = null;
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
		float fGlobalAllocationSoWeCanScale = fSegmentEndGlobalTValue - fSegmentStartGlobalTValue;
		float fGlobalTDiff = fSegmentEndGlobalTValue - t;
		
		// figure out our true t
		float fTruet = 1.0f - (fGlobalTDiff / fGlobalAllocationSoWeCanScale);
		
		
		Quaternion rot = (SegmentWeNeed.mLocators[0].transform.rotation);
		
		if (SegmentWeNeed.mPreviousSegment != null)
		{
			rot = Quaternion.Slerp(SegmentWeNeed.mPreviousSegment.mLocators[0].transform.rotation, SegmentWeNeed.mLocators[0].transform.rotation, fTruet);
		}
		else if (SegmentWeNeed.mNextSegment != null)
		{
			rot = Quaternion.Slerp(SegmentWeNeed.mLocators[0].transform.rotation, SegmentWeNeed.mNextSegment.mLocators[0].transform.rotation, fTruet);
		}
		
		return rot;
	}

	/// <summary>
	/// Global t where s begins: the previous segment's running total divided by the total length,
	/// or 0 for the first segment.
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
		float fGlobalTAtEndPos = 0.0f;
		fGlobalTAtEndPos = s.mEndLengthWorld / mTotalLength;
		return fGlobalTAtEndPos;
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
	
	public void DrawGizmo (Color color)
	{
        if (Locators == null || Locators.Length <= 1)
        {
			return;
        }
		
		Gizmos.color = color;
				
		DrawLine();
    }

	public void DrawLine()
	{
		
		// Draws straight lines between consecutive locators and skips any pair with a null end.
		for (int i = 1; i < Locators.Length; i ++)
		{
			if (Locators[i-1] == null || Locators[i] == null)
			{
				continue;
			}
		    Gizmos.DrawLine(Locators[i-1].GetPosition(), Locators[i].GetPosition());
		}
		// Edit mode only: rebuilds the segments, then marks the default-t position with a blue
		// sphere.
		if (Application.isPlaying == false)
		{
			Gizmos.color = Color.blue;
			Reset(); // for when we are adding points
			EditorOnly_DefaultTWorldPos = GetPositionAtT(mfDefaultT);
			Gizmos.DrawSphere(EditorOnly_DefaultTWorldPos, 0.1f);
		}
	}
	
	/// <summary>
	/// Holds a single locator; mEndLengthLocal is the distance from the previous locator and
	/// mEndLengthWorld is the running total.
	/// </summary>
	public class Segment
	{
		public const int iPointsInSegment = 1;

		public float mEndLengthLocal;
		public float mEndLengthWorld;

		public List<Locator> mLocators = new List<Locator>();

		public Segment mPreviousSegment;
		public Segment mNextSegment;

		public Segment(Locator p0)
		{
			mLocators.Add(p0);
		}
	}
}
