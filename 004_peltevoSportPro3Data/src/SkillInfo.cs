/*
 * Holds skill definitions. Each SkillInfo carries an id, a name, a line type, a type and an
 * ordered list of SkillFrame entries. Each frame stores ball and player positions, a delay, an
 * angle and a flag for moving the ball with that angle. Copy methods at every level build new
 * objects down to new frame points, and the type and line-type filters return such copies, so
 * callers can change the results without touching the source list. Frame positions become display
 * positions by multiplying them by a width and height.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
	public class SkillInfo
	{
		private int iSkillId;
		private string sSkillName;
		private enBaseLineType iBaseLineType;
		private enType iType;
		private SkillFrameList listSkills;

		public int SkillId { get { return iSkillId; } set { iSkillId = value; } }
		public string SkillName { get { return sSkillName; } set { sSkillName = value; } }
		public enBaseLineType LineType { get { return iBaseLineType; } set { iBaseLineType = value; } }
		public enType Type { get { return iType; } set { iType = value; } }
		public SkillFrameList SkillFrames { get { return listSkills; } set { listSkills = value; } }

		public SkillInfo()
		{
			SkillFrames = new SkillFrameList();
		}

		/// <summary>
		/// The frame list is deep-copied through its Copy method, so oSkill.SkillFrames must not be
		/// null.
		/// </summary>
		public SkillInfo(SkillInfo oSkill)
		{
			SkillId = oSkill.SkillId;
			SkillName = oSkill.SkillName;
			LineType = oSkill.LineType;
			Type = oSkill.Type;

			SkillFrames = oSkill.SkillFrames.Copy();
		}

		public SkillInfo Copy()
		{ return new SkillInfo(this); }

		public enum enType
		{
			Start = 0,
			Mid,
			End,
			Any
		}
	}

	public class SkillInfoList : List<SkillInfo>
	{
		/// <summary>
		/// Linear search that returns the index of the first skill with the given id, or -1.
		/// Duplicates after the first are never reached.
		/// </summary>
		public int IndexOf(int iItemId)
		{
			int i = 0;
			bool bFound = false;
			while (!bFound && i < Count)
			{
				if (this[i].SkillId == iItemId)
					bFound = true;
				else
					i++;
			}
			if (!bFound) i = -1;
			return i;
		}

		/// <summary>
		/// Returns the matching skill object itself rather than a copy, or null when no id matches.
		/// </summary>
		public SkillInfo GetById(int iItemId)
		{
			int i = IndexOf(iItemId);
			if (i > -1) return this[i];
			return null;
		}

		/// <summary>
		/// Results are copies kept in list order; when nothing matches, an empty list is returned.
		/// </summary>
		public SkillInfoList GetByType(SkillInfo.enType iType)
		{
			SkillInfoList oNew = new SkillInfoList();
			foreach (SkillInfo oItem in this)
			{
				if (oItem.Type == iType)
					oNew.Add(oItem.Copy());
			}
			return oNew;
		}

		public SkillInfoList GetByLineType(enBaseLineType iType)
		{
			SkillInfoList oNew = new SkillInfoList();
			foreach (SkillInfo oItem in this)
			{
				if (oItem.LineType == iType)
					oNew.Add(oItem.Copy());
			}
			return oNew;
		}

		public int TotalFrames()
		{
			int iTotal = 0;
			return iTotal;
		}

		public SkillInfoList Copy()
		{
			SkillInfoList oNew = new SkillInfoList();
			foreach (SkillInfo oSkill in this)
			{
				oNew.Add(oSkill.Copy());
			}
			return oNew;
		}
	}

	public class SkillFrame
	{
		private FieldPoint pointBall;
		private int iFrameDelay;
		private float fAngle;
		private bool bMoveBallWithAngle;
		private FieldPoint pointPlayer;

		public FieldPoint BallPoint { get { return pointBall; } set { pointBall = value; } }
		public float BallPointX { get { return pointBall.X; } set { pointBall.X = value; } }
		public float BallPointY { get { return pointBall.Y; } set { pointBall.Y = value; } }
		public FieldPoint PlayerPoint { get { return pointPlayer; } set { pointPlayer = value; } }
		public float PlayerPointX { get { return pointPlayer.X; } set { pointPlayer.X = value; } }
		public float PlayerPointY { get { return pointPlayer.Y; } set { pointPlayer.Y = value; } }

		public int FrameDelay { get { return iFrameDelay; } set { iFrameDelay = value; } }
		public float Angle { get { return fAngle; } set { fAngle = value; } }
		public bool MoveBallWithAngle { get { return bMoveBallWithAngle; } set { bMoveBallWithAngle = value; } }

		public SkillFrame()
		{ }

		/// <summary>
		/// Frame points are rebuilt from their X and Y values rather than assigned from the source.
		/// </summary>
		public SkillFrame(SkillFrame oSkill)
		{
			pointBall = new FieldPoint(oSkill.BallPoint.X, oSkill.BallPoint.Y);
			pointPlayer = new FieldPoint(oSkill.PlayerPoint.X, oSkill.PlayerPoint.Y);
			FrameDelay = oSkill.FrameDelay;
			Angle = oSkill.Angle;
			MoveBallWithAngle = oSkill.MoveBallWithAngle;
		}

		public SkillFrame Copy()
		{ return new SkillFrame(this); }

		/// <summary>
		/// Scales the stored ball position by width and height: a stored (0.5, 0.25) in a 200 × 100
		/// area gives (100, 25).
		/// </summary>
		public FieldPoint GetBallPoint(int iWidth, int iHeight)
		{
			return new FieldPoint(pointBall.X * iWidth, pointBall.Y * iHeight);
		}

		public FieldPoint GetPlayerPoint(int iWidth, int iHeight)
		{
			return new FieldPoint(pointPlayer.X * iWidth, pointPlayer.Y * iHeight);
		}
	}

	public class SkillFrameList : List<SkillFrame>
	{
		/// <summary>
		/// Sums FrameDelay over all frames; an empty list gives 0.
		/// </summary>
		public int TotalFrames()
		{
			int iTotal = 0;
			foreach (SkillFrame oSkill in this)
			{
				iTotal += oSkill.FrameDelay;
			}
			return iTotal;
		}

		public SkillFrameList Copy()
		{
			SkillFrameList oNew = new SkillFrameList();
			foreach (SkillFrame oSkill in this)
			{
				oNew.Add(oSkill.Copy());
			}
			return oNew;
		}
	}
}
