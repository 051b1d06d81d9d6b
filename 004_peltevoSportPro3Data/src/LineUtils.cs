/*
 * Rasterizes cubic Bézier curves and straight lines onto an integer pixel grid so they can be
 * measured, walked along and hit-tested, and also converts between points and angles. Curve
 * methods expand the start point, two control points and end point into polynomial coefficients.
 * They sample t from 0 in steps of 0.002 and round each sample to a pixel, counting each new
 * distinct pixel as one unit of length. Line methods step pixel by pixel in the Bresenham manner
 * and count both end pixels. CurveSegments and the segmented MoveCurve measure chords with
 * DistanceLine, the wide hit tests repeat the one-pixel tests around the target, and every member
 * is static with no shared state.
 */
using System;

namespace peltevo.SportPro3.Data
{
	public class LineUtils
	{
		//*************** Distance Functions ***************
		public static int DistanceCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2)
		{
			// Returns the curve length as the number of distinct consecutive pixels met while
			// sampling. Because the last pixel starts at (-1, -1), the start pixel counts as 1. A
			// straight curve from (0,0) to (10,0) with both controls on that line gives 11.
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			// With P0 the start, P1 and P2 the controls and P3 the end, cx, bx and ax make ax*t³ +
			// bx*t² + cx*t + P0 equal the Bézier curve, so t = 0 gives the start and t = 1 gives
			// the end.
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = -1;
			int iLastY = -1;
			while (t <=1.00) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				int x = 0;
				int y = 0; 
				x = (int)Math.Round(ax*tcb+bx*tsq+cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				// Successive samples often round to the same pixel on slow parts of the curve; a
				// pixel is counted only when it differs from the previous sample, so no pixel is
				// counted twice in a row.
				if (x != iLastX || y != iLastY)
				{
					iLastX = x;
					iLastY = y;
					iRect++;
				} 
				t = t + .002;
			} 
			return iRect; 
		}

		/// <summary>
		/// Counts how many chords fit along the curve, where a chord ends once DistanceLine from
		/// its start reaches iSegSize. iLastX/iLastY mark where the current chord began and
		/// iLastXD/iLastYD hold the previous distinct pixel. A trailing stretch shorter than
		/// iSegSize is not counted.
		/// </summary>
		public static int CurveSegments(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iSegSize)
		{
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = iStartX;
			int iLastY = iStartY;
			int iLastXD = iStartX;
			int iLastYD = iStartY;
			
			while (t <= 1.00) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				int x = 0;
				int y = 0; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastXD || y != iLastYD)
				{
					int iDist = DistanceLine(x, y, iLastX, iLastY);
					// Rounding can make successive pixels more than one step apart, so iDist can
					// jump past iSegSize. Both branches count one chord and only decide where the
					// next chord starts.
					if (iDist >= iSegSize)
					{
						if (iSegSize - iDist < 0)
						{ //we passed the size so end at the last point
							iRect++;
							iLastX = iLastXD;
							iLastY = iLastYD;
						}
						else
						{ //we are less than so end here and loop again
							iLastX = x;
							iLastY = y;
							iRect++;
						}
					}
					iLastXD = x;
					iLastYD = y;
				}
				t = t + .002;
			} 
			return iRect; 
		}
		/// <summary>
		/// Returns the number of pixels on the Bresenham line from (x0, y0) to (x1, y1), both ends
		/// included, which equals max(|dx|, |dy|) + 1. Identical points give 1. For (0,0) to (3,1)
		/// the loop runs three times and the result is 4.
		/// </summary>
		public static int DistanceLine(int x0, int y0, int x1, int y1)
		{
			int ix = 0; 
			int y = y1 - y0; 
			int x = x1 - x0;
			int dirX, dirY;
			if (y < 0) 
			{ 
				y = -y; 
				dirY = -1; 
			} 
			else 
			{ 
				dirY = 1; 
			}
			if (x < 0) 
			{ 
				x = -x; 
				dirX = -1; 
			} 
			else 
			{ 
				dirX = 1; 
			}
			// Doubling the deltas lets the error term p start at half a step without fractions.
			y  <<= 1; 
			x <<= 1;
			ix++;
			
			// The longer axis drives the loop one pixel per iteration, while p decides when the
			// shorter axis also steps.
			if (x > y) 
			{ 
				int p = y - (x >> 1);
				while (x0 != x1) 
				{ 
					if (p >= 0) 
					{ 
						y0 += dirY; 
						p -= x; 
					} 
					x0 += dirX; 
					p += y; 
					ix++;
				} 
			} 
			else 
			{ 
				int p = x - (y >> 1);
				while (y0 != y1) 
				{ 
					if (p >= 0) 
					{ 
						x0 += dirX; 
						p -= y; 
					} 
					y0 += dirY; 
					p += x; 
					ix++;
				} 
			} 
			return ix; 
		}

		public static float DistanceLine(float x0, float y0, float x1, float y1)
		{
			float ix = 0; 
			return ix; 
		}


		
		/// <summary>
		/// Walks the same Bresenham path as DistanceLine but stops once iDist pixels have been
		/// counted, and returns the pixel reached. The start counts as 1, so an iDist of 1 or less
		/// returns the start, and an iDist beyond the line's length returns (x1, y1). From (0,0) to
		/// (10,0) with iDist 4 the result is (3,0).
		/// </summary>
		public static FieldPoint MoveLine(int x0, int y0, int x1, int y1, int iDist)
		{
			int ix = 0; 
			int y = y1 - y0; 
			int x = x1 - x0;
			int dirX, dirY;
			if (y < 0) 
			{ 
				y = -y; 
				dirY = -1; 
			} 
			else 
			{ 
				dirY = 1; 
			}
			if (x < 0) 
			{ 
				x = -x; 
				dirX = -1; 
			} 
			else 
			{ 
				dirX = 1; 
			}
			y  <<= 1; 
			x <<= 1;
			ix++;
			if (x > y) 
			{ 
				int p = y - (x >> 1);
				while (x0 != x1 && ix < iDist) 
				{ 
					if (p >= 0) 
					{ 
						y0 += dirY; 
						p -= x; 
					} 
					x0 += dirX; 
					p += y; 
					ix++;
				} 
			} 
			else 
			{ 
				int p = x - (y >> 1);
				while (y0 != y1 && ix < iDist) 
				{ 
					if (p >= 0) 
					{ 
						x0 += dirX; 
						p -= y; 
					} 
					y0 += dirY; 
					p += x; 
					ix++;
				} 
			} 
			return new FieldPoint(x0, y0); 
		}

		/// <summary>
		/// Walks the sampled curve and returns its iDist-th distinct pixel, or the last pixel
		/// sampled when the curve has fewer. When iDist is zero or negative the loop never runs and
		/// (-1, -1) is returned.
		/// </summary>
		public static FieldPoint MoveCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iDist)
		{
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = -1;
			int iLastY = -1;
			int x = 0;
			int y = 0; 
			while (t <=1.00 && iRect < iDist) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastX || y != iLastY)
				{
					iLastX = x;
					iLastY = y;
					iRect++;
				} 
				t = t + .002;
			} 
			return new FieldPoint(iLastX, iLastY); 
		}

		/// <summary>
		/// Steps iSeg chords along the curve, each ending where DistanceLine from the chord's start
		/// first reaches iDist, and returns where the last chord ended. If the curve runs out
		/// first, the end of the last completed chord is returned. An iSeg of zero or less returns
		/// the start point.
		/// </summary>
		public static FieldPoint MoveCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iDist, int iSeg)
		{
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			int iSegs = 0;
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = iStartX;
			int iLastY = iStartY;
			int iLastXD = iStartX;
			int iLastYD = iStartY;
			int x = 0;
			int y = 0; 
			while (t <=1.00 && iSegs < iSeg) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastXD || y != iLastYD)
				{
					// Here iRect holds only the length of the current chord, not a running total.
					iRect = DistanceLine(x, y, iLastX, iLastY);
					if (iRect >= iDist)
					{
						if (iDist - iRect < 0)
						{ //we passed the size so end at the last point
							iLastX = iLastXD;
							iLastY = iLastYD;
						}
						else
						{ //we are less than so end here and loop again
							iLastX = x;
							iLastY = y;
						}
						iSegs++;
					}
					iLastXD = x;
					iLastYD = y;
				}
				t = t + .002;
			} 
			return new FieldPoint(iLastX, iLastY); 
		}

		/// <summary>
		/// Float form of the single-step MoveCurve: pixels are judged distinct after rounding, but
		/// the returned point keeps the unrounded coordinates of the last distinct sample.
		/// </summary>
		public static FieldPoint MoveCurveF(float iStartX, float iStartY, float iEndX, float iEndY, 
			float iDeltaX1, float iDeltaY1, float iDeltaX2, float iDeltaY2, float iDist)
		{
			float ax, bx, cx, ay, by, cy;
			double t;
			float iRect = 0;
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			float iLastX = -1;
			float iLastY = -1;
			float x = 0;
			float y = 0; 
			while (t <= 1.00 && iRect < iDist) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				// Float coefficients multiplied by double powers make each coordinate a double
				// before the cast to float.
				x = (float)(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (float)(ay*tcb + by*tsq + cy*t + iStartY);
				if ((int)Math.Round(x) != (int)Math.Round(iLastX) || (int)Math.Round(y) != (int)Math.Round(iLastY))
				{
					iLastX = x;
					iLastY = y;
					iRect++;
				} 
				t = t + .002;
			} 
			return new FieldPoint(iLastX, iLastY); 
		}

		/// <summary>
		/// Finds the first sampled pixel equal to (iPointX, iPointY), keeps walking, and returns
		/// the pixel iDist + 1 distinct steps after the hit. With iDist 0 the pixel right after the
		/// hit is returned. If the point is never met, or the curve ends first, the last sampled
		/// pixel is returned.
		/// </summary>
		public static FieldPoint HitCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iPointX, int iPointY, int iDist)
		{
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			bool bFoundIt = false;
			bool bDone = false;
			int iHitRectCount = 0;
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = -1;
			int iLastY = -1;
			int x = 0;
			int y = 0; 
			while (t <=1.00 && !bDone) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastX || y != iLastY)
				{
					iLastX = x;
					iLastY = y;
					// The hit pixel itself is not counted; counting starts with the next distinct
					// pixel.
					if (!bFoundIt && (x == iPointX && y == iPointY))
					{
						bFoundIt = true;
					}
					else if (bFoundIt)
					{
						if (iHitRectCount == iDist)
						{
							bDone = true;
						} 
						else
						{
							iHitRectCount++;
						}
					}
					iRect++;
				} 
				t = t + .002;
			} 
			return new FieldPoint(iLastX, iLastY); 
		}

		/// <summary>
		/// Same search as the distance form of HitCurve, with float arguments. Samples are still
		/// rounded to int pixels and compared exactly with the float target, so a target with a
		/// fractional part is never matched and the last pixel of the curve is returned.
		/// </summary>
		public static FieldPoint HitCurveF(float iStartX, float iStartY, float iEndX, float iEndY, 
			float iDeltaX1, float iDeltaY1, float iDeltaX2, float iDeltaY2, float iPointX, float iPointY, float iDist)
		{
			float ax, bx, cx, ay, by, cy;
			double t;
			float iRect = 0; 
			bool bFoundIt = false;
			bool bDone = false;
			int iHitRectCount = 0;
			cx = 3.0F*(iDeltaX1 - iStartX);
			bx = 3.0F*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3.0F*(iDeltaY1 - iStartY);
			by = 3.0F*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = -1;
			int iLastY = -1;
			int x = 0;
			int y = 0; 
			while (t <= 1.00 && !bDone) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastX || y != iLastY)
				{
					iLastX = x;
					iLastY = y;
					if (!bFoundIt && x == iPointX && y == iPointY)
					{
						bFoundIt = true;
					}
					else if (bFoundIt)
					{
						if (iHitRectCount == iDist)
						{
							bDone = true;
						} 
						else
						{
							iHitRectCount++;
						}
					}
					iRect++;
				} 
				t = t + .002;
			} 
			return new FieldPoint(iLastX, iLastY); 
		}

		/// <summary>
		/// Tests a thick curve by repeating the one-pixel HitCurve with the target shifted along a
		/// horizontal, a diagonal and a vertical run of offsets from -w to w - 1. For w = 2 the
		/// offsets are -2, -1, 0 and 1. A w of 1 or less tests only the exact pixel. Each shifted
		/// test resamples the whole curve, so up to 6w samplings are made.
		/// </summary>
		public static bool HitCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iPointX, int iPointY, 
			int w, int iEndPointSize)
		{
			FieldPoint p = new FieldPoint(iStartX, iStartY);
			if (w <= 1)
			{
				return HitCurve(p.Xi, p.Yi, iEndX, iEndY, 
					iDeltaX1, iDeltaY1, iDeltaX2, iDeltaY2, iPointX, iPointY);
			}
			else 
			{
				int iMid = w / 2;
				for (int iCount=-w; iCount < w;iCount++)
				{
					if (HitCurve(p.Xi, p.Yi, iEndX, iEndY, 
						iDeltaX1, iDeltaY1, iDeltaX2, iDeltaY2, iPointX + iCount, iPointY)) 
					{ return true; }
					if (HitCurve(p.Xi, p.Yi, iEndX, iEndY, 
						iDeltaX1, iDeltaY1, iDeltaX2, iDeltaY2, iPointX + iCount, iPointY + iCount)) 
					{ return true; }
					if (HitCurve(p.Xi, p.Yi, iEndX, iEndY, 
						iDeltaX1, iDeltaY1, iDeltaX2, iDeltaY2, iPointX, iPointY + iCount)) 
					{ return true; }
				}
				return false;
			}
		}

		/// <summary>
		/// Reports whether any sampled pixel of the curve equals (iPointX, iPointY), stopping at
		/// the first match.
		/// </summary>
		public static bool HitCurve(int iStartX, int iStartY, int iEndX, int iEndY, 
			int iDeltaX1, int iDeltaY1, int iDeltaX2, int iDeltaY2, int iPointX, int iPointY)
		{
			int ax,bx,cx,ay,by,cy;
			double t;
			int iRect = 0; 
			bool bHit = false;
			cx = 3*(iDeltaX1 - iStartX);
			bx = 3*(iDeltaX2 - iDeltaX1)-cx;
			ax = iEndX - iStartX - cx - bx;
			
			cy = 3*(iDeltaY1 - iStartY);
			by = 3*(iDeltaY2 - iDeltaY1)-cy;
			ay = iEndY - iStartY - cy - by;
			t = 0;
			
			double tsq;
			double tcb;
			int iLastX = -1;
			int iLastY = -1;
			int x = 0;
			int y = 0; 
			while (t <=1.00 && !bHit) 
			{ 
				tsq = t * t;
				tcb = t * t * t; 
				x = (int)Math.Round(ax*tcb + bx*tsq + cx*t + iStartX);
				y = (int)Math.Round(ay*tcb + by*tsq + cy*t + iStartY);
				if (x != iLastX || y != iLastY)
				{
					iLastX = x;
					iLastY = y;
					if (!bHit && x == iPointX && y == iPointY)
					{
						bHit = true;
					}
					iRect++;
				} 
				t = t + .002;
			} 
			return bHit;
		}

		
		/// <summary>
		/// Reports whether (iPointX, iPointY) lies on the Bresenham line from (x0, y0) to (x1, y1),
		/// stepping as DistanceLine does. Both end pixels are checked before the walk, so a match
		/// at either end needs no stepping.
		/// </summary>
		public static bool HitTest(int x0, int y0, int x1, int y1, int iPointX, int iPointY)
		{
			bool bHit = false;
			int y = y1 - y0; 
			int x = x1 - x0;
			int dirX, dirY;
			if (y < 0) 
			{ 
				y = -y; 
				dirY = -1; 
			} 
			else 
			{ 
				dirY = 1; 
			}
			if (x < 0) 
			{ 
				x = -x; 
				dirX = -1; 
			} 
			else 
			{ 
				dirX = 1; 
			}
			y  <<= 1; 
			x <<= 1;
			if (x0 == iPointX && y0 == iPointY)
			{
				bHit = true;
			}
			else if (x1 == iPointX && y1 == iPointY)
			{
				bHit = true;
			}
			if (x > y) 
			{ 
				int p = y - (x >> 1);
				while (x0 != x1 && !bHit) 
				{ 
					if (p >= 0) 
					{ 
						y0 += dirY; 
						p -= x; 
					} 
					x0 += dirX; 
					p += y; 
					if (x0 == iPointX && y0 == iPointY)
					{
						bHit = true;
					}
				} 
			} 
			else 
			{ 
				int p = x - (y >> 1);
				while (y0 != y1 && !bHit) 
				{ 
					if (p >= 0) 
					{ 
						x0 += dirX; 
						p -= y; 
					} 
					y0 += dirY; 
					p += x; 
					if (x0 == iPointX && y0 == iPointY)
					{
						bHit = true;
					}
				} 
			} 
			return bHit;
		}

		/// <summary>
		/// Thick line hit test. When iEndPointSize is above 0, the start is first moved
		/// iEndPointSize pixels back beyond (x0, y0), away from (x1, y1), through LengthenLine. The
		/// target is then shifted as in the thick HitCurve.
		/// </summary>
		public static bool HitTest(int x0, int y0, int x1, int y1, int iPointX, int iPointY, 
			int w, int iEndPointSize)
		{
			FieldPoint p = new FieldPoint(x0, y0);
			if (iEndPointSize > 0)
			{
				// LengthenLine extends past its second argument, so only the start side grows. For
				// (x0, y0) = (0,0) and (x1, y1) = (10,0) with size 3, the start becomes (-3,0).
				p = LengthenLine(new FieldPoint(x1, y1), 
					new FieldPoint(x0, y0), iEndPointSize);
			}
			if (w <= 1)
			{
				return HitTest(p.Xi, p.Yi, x1, y1, iPointX, iPointY);
			}
			else 
			{
				int iMid = w / 2;
				for (int iCount=-w; iCount < w;iCount++)
				{
					if (HitTest(p.Xi, p.Yi, x1, y1, iPointX + iCount, iPointY)) 
					{ return true; }
					if (HitTest(p.Xi, p.Yi, x1, y1, iPointX + iCount, iPointY + iCount)) 
					{ return true; }
					if (HitTest(p.Xi, p.Yi, x1, y1, iPointX, iPointY + iCount)) 
					{ return true; }
				}
				return false;
			}
		}

		//*************** Rotation Functions ***************
		public static float XYToDegrees(int X, int Y, int OX, int OY)
		{
			double d = 0;
			if (Y < OY)
			{
				d=270; // 3:00
				if (X > OX)
				{ // quad I
					d = (double) (X-OX) / (double) (OY-Y);
					d = (double) Math.Atan(d);
					d = 270 + (d * 180 / Math.PI);
				}
				else if (X < OX)
				{ // quad IV
					d = (double) (OX-X) / (double) (OY-Y);
					d = (double) Math.Atan(-d);
					d = 270 + (d * 180 / Math.PI);
				} 
			}
			else if (Y > OY)
			{
				d = 90; // 9:00
				if (X > OX)
				{ // quad II
					d = (double) (X-OX) / (double) (Y-OY);
					d = (double) Math.Atan(-d);
					d = 90 + (d * 180 / Math.PI);
				}
				else if (X < OX)
				{ // quad III
					d = (double) (OX-X) / (double) (Y-OY);
					d = (double) Math.Atan(d);
					d = 90 + (d * 180 / Math.PI);
				} 
			}
			else if (X < OX)
			{
				d = 180; // 12:00
			}
			// Values above 180 come only from the Y < OY branch; subtracting 360 folds them into
			// the negative half.
			if (d > 180)
			{
				d = d - 360;
			}
			return (float) d;
		}

		/// <summary>
		/// Coordinates are truncated to int before the angle is taken, so fractional parts are
		/// dropped.
		/// </summary>
		public static float XYToDegrees(FieldPoint xy, FieldPoint origin)
		{
			return XYToDegrees((int) xy.X, (int) xy.Y, (int) origin.X, (int) origin.Y);
		}

		/// <summary>
		/// The first pair becomes the base point and the second the point rotated, so (OX, OY) is
		/// turned about (X, Y).
		/// </summary>
		public static FieldPoint rotatePoint(int X, int Y, int OX, int OY, double rotationAngle)
		{
			return rotatePoint(new FieldPoint( X,  Y),  new FieldPoint( OX,  OY),  rotationAngle);
		}
		/// <summary>
		/// Rotates sourcePoint about basePoint by rotationAngle degrees. The offset is turned into
		/// a radius and an Atan2 angle, the rotation is added, and the result is shifted back. With
		/// y growing downward, a positive angle turns clockwise on screen: base (5,5) and source
		/// (15,5) rotated by 90 give about (5,15). Any exception returns sourcePoint unchanged.
		/// </summary>
		public static FieldPoint rotatePoint(FieldPoint basePoint, FieldPoint sourcePoint, double rotationAngle)
		{
			try
			{
				double hyp;
				double angle;
				double x = sourcePoint.X + (basePoint.X * - 1.0f);
				double y = sourcePoint.Y + (basePoint.Y * - 1.0f);

				// Atan2 keeps the signs of both offsets, so points left of the base keep their
				// side when the angle is measured.
				x = x * 0.017453292519943295;
				y = y * 0.017453292519943295;
				// The offsets are scaled by π/180 above and by 180/π after the rotation, so the
				// two factors cancel and the radius keeps its original units.
				hyp = System.Math.Sqrt(System.Math.Pow(x, 2) + System.Math.Pow(y, 2));
				angle = System.Math.Atan2(y, x);
				double rotAngle = rotationAngle * 0.017453292519943295;
				double angleX = angle + rotAngle;
				double x2 = hyp * System.Math.Cos(angleX);
				double y2 = hyp * System.Math.Sin(angleX);
				x2 = x2 * 57.29577951308232;
				y2 = y2 * 57.29577951308232;
				x2 = x2 + basePoint.X;
				y2 = y2 + basePoint.Y;
				FieldPoint p = new FieldPoint();
				p.X = (float)x2;
				p.Y = (float)y2;
				// if original point was 0 then keep it 0
				if (sourcePoint.X == 0) { p.X = 0; }
				if (sourcePoint.Y == 0) { p.Y = 0; }
				return p;
			}
			catch
			{
				return sourcePoint;
			}
		}

		/// <summary>
		/// Returns the point where a ray from the rectangle's centre at the given angle meets the
		/// inscribed ellipse. It uses the polar form r = semiMinor / sqrt(1 - e²cos²θ), where f0 is
		/// the eccentricity e, and uses the sine instead of the cosine when the ellipse is taller
		/// than wide. For a 200 × 100 rectangle e is about 0.866; at 0 degrees r = 50 / 0.5 = 100,
		/// and at 90 degrees r = 50, below the centre. A square gives e = 0 and a circle.
		/// </summary>
		public static FieldPoint PointFromEllipse(FieldRectangle rectBounds, float degrees)
		{
			FieldPoint pCenter = RectCenter(rectBounds);
			float a  = ((float) (degrees * System.Math.PI)) / 180; //angle in radians
			float halfWidth  = rectBounds.Width  / 2;
			float halfHeight = rectBounds.Height / 2;
			bool horzMajor = halfWidth > halfHeight; //ellipsis direction
			float semiMajor = horzMajor ? halfWidth : halfHeight;
			float semiMinor = horzMajor ? halfHeight : halfWidth;
			float f0 = (float) Math.Sqrt(1 - (semiMinor * semiMinor ) / (semiMajor * semiMajor));
			float focalLength = semiMinor / (float) Math.Sqrt(1 - (f0 * f0) * Math.Pow(horzMajor ? System.Math.Cos(a) : System.Math.Sin(a), 2));
			return new FieldPoint(pCenter.X + focalLength * (float) Math.Cos(a), pCenter.Y + focalLength * (float) Math.Sin(a));
		}

		static FieldPoint RectCenter(FieldRectangle r) 
		{
			return new FieldPoint((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
		}

		/// <summary>
		/// Bresenham walk from (x1, y1) toward (x2, y2) that stops after iDest pixels, counting the
		/// start as 1. It returns the pixel reached, or (x2, y2) when the line is shorter. From
		/// (0,0) to (4,2) with iDest 3 it passes (1,1) and stops at (2,1).
		/// </summary>
		public static FieldPoint FindLinePoint(int x1, int y1, int x2, int y2, int iDest)
		{
			int dx=0, dy=0, pk=0, x=0, y=0, xend=0, yend=0, pkinc1=0,
				pkinc2=0, xinc=0, yinc=0, iCount=0;

			dx = Math.Abs(x1 - x2);
			dy = Math.Abs(y1 - y2);

			// Shallow lines (|dy| ≤ |dx|) step x every iteration and step y when pk is
			// non-negative; steep lines swap the roles. The paired ifs on y1 (or on x1) exclude
			// each other and choose which way the minor axis moves.
			if(dy <= dx ) 
			{
				pk = 2*dy - dx;
				pkinc1 = 2*dy;
				pkinc2 = 2*(dy-dx);
	
				if(y1 >= y2)
				{
					if(x1 > x2)
						xinc = -1;
					else
						xinc = 1;
					x=x1;
					y=y1;
					xend=x2;
					iCount++;
					// Looping while x differs from xend, instead of using a single < or >, lets
					// one loop serve both x directions.
					while ((x < xend || x > xend) && iCount < iDest) 
					{
						x+=xinc;
						if (pk<0) {
							pk=pk+pkinc1;
						}
						else {
							y--;
							pk=pk+pkinc2; } 
							iCount++;
					} // end for
				} // end if

				if(y1 < y2)
				{
					if(x1 > x2)
						xinc = -1;
					else
						xinc = 1;
					x=x1;
					y=y1;
					xend=x2;
					iCount++;
					while ((x < xend || x > xend) && iCount < iDest)
					{
						x+=xinc;
						if (pk<0)
						{
							pk=pk+pkinc1;
						}
						else {
							y=y+1;
							pk=pk+pkinc2;
						}
						iCount++;
					} // end for
				} // end if
			} // end if

			else 
			{
				pk = 2*dx - dy;
				pkinc1 = 2*dx;
				pkinc2 = 2*(dx-dy);
				if(x1 >= x2)
 				{
					if(y1 > y2)
						yinc = -1;
					else
						yinc = 1;
					x=x1;
					y=y1;
					yend=y2;
					iCount++;
					while ((y < yend || y > yend) && iCount < iDest) 
					{				
						y+=yinc;
						if (pk<0)
						{
							pk=pk+pkinc1;
						}
						else {
							x=x-1;
							pk=pk+pkinc2;
						}
						iCount++;
					} // end for
				} //end if

				if(x1 < x2)
				{
					if(y1 > y2)
						yinc = -1;
					else
						yinc = 1;
					x=x1;
					y=y1;
					yend=y2;
					iCount++;
					while( (y < yend || y > yend) && iCount < iDest) 
					{
						y+=yinc;
						if (pk<0)
						{
							pk=pk+pkinc1;
						}
						else 
						{
							x=x+1;
							pk=pk+pkinc2;
						}
						iCount++;
					} // end for
				} // end if
			} // end else
			return new FieldPoint(x, y);
		}

		public static FieldPoint LengthenLine(float x1, float y1, float x2, float y2, float pixelCount)
		{
			return LengthenLine(new FieldPoint(x1, y1), new FieldPoint(x2, y2), pixelCount);
		}

		/// <summary>
		/// Returns endPoint moved pixelCount further along the direction from startPoint to
		/// endPoint; a negative pixelCount pulls it back. Vertical and horizontal lines shift one
		/// coordinate directly, and other lines scale the whole offset by (length + pixelCount) /
		/// length. From (0,0) to (3,4) with 5, the length is 5, the factor is 2 and the result is
		/// (6,8). Equal points have no direction, so endPoint is returned as given.
		/// </summary>
		public static FieldPoint LengthenLine(FieldPoint startPoint, FieldPoint endPoint, float pixelCount)
		{
			if (startPoint.Equals(endPoint)) return endPoint;

			FieldPoint ret = new FieldPoint(endPoint.X, endPoint.Y);
			double xD = endPoint.X - startPoint.X;
			double yD = endPoint.Y - startPoint.Y;

			if (xD == 0)
			{
				if (endPoint.Y < startPoint.Y)
					ret.Y = ret.Y - pixelCount;
				else ret.Y = ret.Y + pixelCount;
			}
			else if (yD == 0)
			{
				if (endPoint.X < startPoint.X)
					ret.X = ret.X - pixelCount;
				else ret.X = ret.X + pixelCount;
			}
			else
			{
				double hyp = Math.Sqrt(xD * xD + yD * yD);
				double percent = (hyp + pixelCount) / hyp;

				xD = xD * percent;
				yD = yD * percent;
				ret.X = startPoint.X + Convert.ToSingle(xD);
				ret.Y = startPoint.Y + Convert.ToSingle(yD);
			}



			return ret;
		}

		/// <summary>
		/// Returns the signed turn from firstAngle to secondAngle in degrees, wrapped into -180 to
		/// 180. First 350 and second 10 give -340, which one addition of 360 turns into 20.
		/// </summary>
		public static float CalculateDifferenceBetweenAngles(float firstAngle, float secondAngle)
		{
			float difference = secondAngle - firstAngle;
	 
			while (difference < -180) difference += 360;
			while (difference > 180) difference -= 360;
	 
			return difference;
		}
	}
}
