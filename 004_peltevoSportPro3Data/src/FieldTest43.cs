
/*
 * Builds a large drill on a field scaled by 1.5 and rotated. It places many items of several
 * numeric types at fixed coordinates, then draws two passing chains, in which each hit is followed
 * by a receive line to the same target, plus follow-up moves. The drill is saved, then checked by
 * the verifier. Unlike test 40, the scale is not set back before verification.
 */
namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Summary description for FieldTest43.
	/// </summary>
	public class FieldTest43 : FieldTestBase
	{

		public FieldTest43(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 43";
		}

		public override void RunTest()
		{
			base.RunTest();

			Init(0);

			// The scaling and rotation come before any item is placed, so all the coordinates
			// below are in the 1.5-scaled, rotated space.
			oDoc.FieldInfo.ScaleField(1.5f);
			oDoc.Data.Scale(1.5f);
			oDoc.FieldInfo.Rotate();
			oDoc.Data.Rotate(oDoc.FieldInfo.FieldSize);

			// p1 to p8 each receive a type 8 item; each of these points is later the start of a
			// receive line or a hit.
			FieldPoint p1= new FieldPoint(97.5f, 501.75f);
			AddItem(8, p1);
			FieldPoint p2= new FieldPoint(165f, 241.5f);
			AddItem(8, p2);
			FieldPoint p3= new FieldPoint(250.5, 255);
			AddItem(8, p3);
			FieldPoint p4= new FieldPoint(501.375, 207.75);
			AddItem(8, p4);
			FieldPoint p5= new FieldPoint(603.75, 495.0);
			AddItem(8, p5);
			FieldPoint p6= new FieldPoint(595.125, 202.875);
			AddItem(8, p6);
			FieldPoint p7= new FieldPoint(457.5, 465.0);
			AddItem(8, p7);
			FieldPoint p8= new FieldPoint(330, 518.25);
			AddItem(8, p8);
			// This type 12 item shares p7 with a type 8 item, and the first passing chain starts
			// at p7 with the hit at 655.
			AddItem(12, p7);
			// p9, p12, p13, p14, p16 and p17 are the successive pass targets of the first chain;
			// each one is the end of a hit and of a receive line.
			FieldPoint p9= new FieldPoint(457.875, 289.125);	// mitte
			FieldPoint p10= new FieldPoint(448.5, 275.25);		// per
			FieldPoint p11= new FieldPoint(448.5, 275.25);		// per
			FieldPoint p12= new FieldPoint(585.75, 290.25);	// ausw
			FieldPoint p13= new FieldPoint(586.5, 473.25);	// aussenv	
			FieldPoint p14= new FieldPoint(348.75, 500.25);	// innenv	
			FieldPoint p16= new FieldPoint(104.25, 484.5);	// innenv 2	

			FieldPoint p17= new FieldPoint(105.375, 295.5);	// aussenv
			FieldPoint p18= new FieldPoint(119.625, 319.5);	// per		
			FieldPoint p19= new FieldPoint(119.625, 319.5);	// per		

			FieldPoint pN1= new FieldPoint(95.69994, 56.4);
			FieldPoint pN1_1= new FieldPoint(95.69994, 56.4);
			FieldPoint pN2= new FieldPoint(232.5, 72.75);
			FieldPoint pN3= new FieldPoint(244.5, 170.25);
			FieldPoint pN4= new FieldPoint(268.5, 153.75);
			FieldPoint pN5= new FieldPoint(326.25, 57.0);
			FieldPoint pN6= new FieldPoint(443.625, 187.875);
			// pN6 gets both a type 8 and a type 12 item, so the second chain can start there with
			// the hit to pN7.
			AddItem(8, pN6);
			AddItem(12, pN6);
			FieldPoint pN7= new FieldPoint(331.5, 124.5);
			FieldPoint pN8= new FieldPoint(334.5, 59.25);
			FieldPoint pN9= new FieldPoint(207.75, 235.5);
			FieldPoint pN9_1= new FieldPoint(207.75, 235.5);
			FieldPoint pN10= new FieldPoint(178.875, 223.5);
			FieldPoint pN11= new FieldPoint(207.75, 273.75);
			FieldPoint pN11_1= new FieldPoint(207.75, 273.75);
			FieldPoint pN12= new FieldPoint(249.75, 255.75);
			FieldPoint pN13= new FieldPoint(463.5, 127.875);
			FieldPoint pN13_1= new FieldPoint(463.5, 127.875);
			FieldPoint pN14= new FieldPoint(450.75, 179.625);
			FieldPoint pN15= new FieldPoint(472.5, 250.125);
			FieldPoint pN15_1= new FieldPoint(472.5, 250.125);
			FieldPoint pN16= new FieldPoint(586.125, 196.875);
			FieldPoint pN17= new FieldPoint(609, 315.75);
			FieldPoint pN17_1= new FieldPoint(609, 315.75);
			FieldPoint pN18= new FieldPoint(605.25, 491.25);
			FieldPoint pN19= new FieldPoint(522, 435.75);
			FieldPoint pN19_1= new FieldPoint(522, 435.75);
			FieldPoint pN20= new FieldPoint(459, 463.5);
			FieldPoint pN21= new FieldPoint(339.75, 420);
			FieldPoint pN21_1= new FieldPoint(339.75, 420);
			FieldPoint pN22= new FieldPoint(327.75, 514.5);
			FieldPoint pN23= new FieldPoint(90, 523.5);
			FieldPoint pN23_1= new FieldPoint(90, 523.5);
			FieldPoint pN24= new FieldPoint(94.5, 499.5);
			FieldPoint pN25= new FieldPoint(468.75, 160.125);
			FieldPoint pN25_1= new FieldPoint(468.75, 160.125);
			FieldPoint pN26= new FieldPoint(474.75, 180.375);

			FieldPoint pN14_1= new FieldPoint(293.25, 87.75);
			// The items of types 14, 11, 25, 27 and 26 get no lines; they stay where they are
			// placed.
			AddItem(14, pN14_1);
			FieldPoint pN14_2= new FieldPoint(213.75, 138.75);
			AddItem(14, pN14_2);
			FieldPoint pN14_3= new FieldPoint(147.75, 234.375);
			AddItem(11, pN14_3);
			FieldPoint pN14_4= new FieldPoint(266.25, 246.75);
			AddItem(11, pN14_4);
			FieldPoint pN14_5= new FieldPoint(458.25, 204.75);
			AddItem(11, pN14_5);
			FieldPoint pN14_6= new FieldPoint(82.5, 508.5);
			AddItem(11, pN14_6);
			FieldPoint pN14_7= new FieldPoint(345.75, 516);
			AddItem(11, pN14_7);
			FieldPoint pN14_7_1= new FieldPoint(472.5, 477);
			AddItem(11, pN14_7_1);
			FieldPoint pN14_8= new FieldPoint(461.25, 477);
			AddItem(11, pN14_8);
			FieldPoint pN14_9= new FieldPoint(598.5, 508.5);
			AddItem(11, pN14_9);
			FieldPoint pN14_10= new FieldPoint(591.375, 187.125);
			AddItem(11, pN14_10);
			FieldPoint pN14_11_1= new FieldPoint(255.75, 61.5);
			// The four type 25 items lie almost in a vertical column near x 255, with y running
			// from 61.5 to 97.125.
			AddItem(25, pN14_11_1);
			FieldPoint pN14_11_2= new FieldPoint(255.375, 73.125);
			AddItem(25, pN14_11_2);
			FieldPoint pN14_11_3= new FieldPoint(255.375, 84.375);
			AddItem(25, pN14_11_3);
			FieldPoint pN14_11_4= new FieldPoint(256.125, 97.125);
			AddItem(25, pN14_11_4);
			FieldPoint pN14_11_5= new FieldPoint(114, 124.5);
			// The seven type 27 items step from (114, 124.5) to (184.5, 76.5), so their x rises
			// while their y mostly falls.
			AddItem(27, pN14_11_5);
			FieldPoint pN14_11_6= new FieldPoint(117.75, 108);
			AddItem(27, pN14_11_6);
			FieldPoint pN14_11_7= new FieldPoint(125.25, 91.5);
			AddItem(27, pN14_11_7);
			FieldPoint pN14_11_8= new FieldPoint(135, 81);
			AddItem(27, pN14_11_8);
			FieldPoint pN14_11_9= new FieldPoint(150.75, 76.5);
			AddItem(27, pN14_11_9);
			FieldPoint pN14_11_10= new FieldPoint(166.5, 75);
			AddItem(27, pN14_11_10);
			FieldPoint pN14_11_11= new FieldPoint(184.5, 76.5);
			AddItem(27, pN14_11_11);
			FieldPoint pN14_11_12= new FieldPoint(219.75, 129);
			// Most type 26 items come in pairs that share a coordinate, such as (219.75, 129) and
			// (253.5, 129).
			AddItem(26, pN14_11_12);
			FieldPoint pN14_11_13= new FieldPoint(253.5, 129);
			AddItem(26, pN14_11_13);
			FieldPoint pN14_11_14= new FieldPoint(125.25, 388.5);
			AddItem(26, pN14_11_14);
			FieldPoint pN14_11_15= new FieldPoint(95.25, 387.75);
			AddItem(26, pN14_11_15);
			FieldPoint pN14_11_16= new FieldPoint(441, 371.25);
			AddItem(26, pN14_11_16);
			FieldPoint pN14_11_17= new FieldPoint(473.25, 369);
			AddItem(26, pN14_11_17);
			FieldPoint pN14_11_18= new FieldPoint(557.25, 270.75);
			AddItem(26, pN14_11_18);
			FieldPoint pN14_11_19= new FieldPoint(556.5, 304.5);
			AddItem(26, pN14_11_19);
			FieldPoint pN14_11_20= new FieldPoint(601.5, 410.25);
			AddItem(26, pN14_11_20);
			FieldPoint pN14_11_21= new FieldPoint(575.25, 410.25);
			AddItem(26, pN14_11_21);
			FieldPoint pN14_2_4= new FieldPoint(406.5, 444);
			FieldPoint pN14_2_1= new FieldPoint(472.5, 465.75);
			// Most type 12 items here are placed in groups of two or three close points, for
			// example the three around (222, 45).
			AddItem(12, pN14_2_1);
			FieldPoint pN14_2_2= new FieldPoint(437.25, 217.125);
			AddItem(12, pN14_2_2);
			FieldPoint pN14_2_3= new FieldPoint(442.875, 207);
			AddItem(12, pN14_2_3);
			FieldPoint pN14_2_4_1= new FieldPoint(451.875, 216);
			AddItem(12, pN14_2_4_1);
			FieldPoint pN14_2_5= new FieldPoint(482.25, 465.75);
			AddItem(12, pN14_2_5);
			FieldPoint pN14_2_6= new FieldPoint(477, 452.25);
			AddItem(12, pN14_2_6);
			FieldPoint pN14_2_7= new FieldPoint(64.5, 348.75);
			AddItem(12, pN14_2_7);
			FieldPoint pN14_2_7_1= new FieldPoint(63, 360.75);
			AddItem(12, pN14_2_7_1);
			FieldPoint pN14_2_7_2= new FieldPoint(63.75, 369);
			AddItem(12, pN14_2_7_2);
			FieldPoint pN14_2_8= new FieldPoint(218.25, 50.25);
			AddItem(12, pN14_2_8);
			FieldPoint pN14_2_9= new FieldPoint(231, 48.75);
			AddItem(12, pN14_2_9);
			FieldPoint pN14_2_10= new FieldPoint(222, 37.5);
			AddItem(12, pN14_2_10);
			FieldPoint pN14_2_11= new FieldPoint(613.8, 522.0);
			AddItem(12, pN14_2_11);
			FieldPoint pN14_2_12= new FieldPoint(614.4, 510.6);
			AddItem(12, pN14_2_12);
			FieldPoint pN14_2_13= new FieldPoint(615.0, 532.8);
			AddItem(12, pN14_2_13);
			FieldPoint pN14_2_14= new FieldPoint(412.2, 309.0);
			AddItem(12, pN14_2_14);
			FieldPoint pN14_2_15= new FieldPoint(400.5, 308.25);
			AddItem(12, pN14_2_15);
			FieldPoint pN14_2_16= new FieldPoint(408.75, 296.25);
			AddItem(12, pN14_2_16);

			// Of the points from pN14_2_17 on, only pN14_2_27 and pN14_2_29 get items, both of
			// type 7; pN14_2_28, pN14_2_30, pN14_2_32 and pN14_2_34 serve only as targets of move
			// lines.
			FieldPoint pN14_2_17= new FieldPoint(484.5, 300);
			FieldPoint pN14_2_18= new FieldPoint(608.25, 359.25);
			FieldPoint pN14_2_19= new FieldPoint(550.5, 561.75);
			FieldPoint pN14_2_20= new FieldPoint(184.8, 317.4);
			FieldPoint pN14_2_21= new FieldPoint(61.5, 197.25);
			FieldPoint pN14_2_22= new FieldPoint(156.75, 30.75);
			FieldPoint pN14_2_23= new FieldPoint(330.75, 158.25);
			FieldPoint pN14_2_24= new FieldPoint(438.75, 114.75);
			FieldPoint pN14_2_25= new FieldPoint(196.5, 565.5);
			FieldPoint pN14_2_26= new FieldPoint(365.25, 533.25);
			FieldPoint pN14_2_27= new FieldPoint(180.375, 223.5);
			AddItem(7, pN14_2_27);
			FieldPoint pN14_2_28= new FieldPoint(128.25, 294.0);
			FieldPoint pN14_2_29= new FieldPoint(479.25, 189);
			AddItem(7, pN14_2_29);
			FieldPoint pN14_2_30= new FieldPoint(457.5, 269.25);
			FieldPoint pN14_2_31= new FieldPoint(479.25, 207.75);
			FieldPoint pN14_2_31_1= new FieldPoint(479.25, 207.75);
			FieldPoint pN14_2_32= new FieldPoint(492.75, 202.5);
			FieldPoint pN14_2_33= new FieldPoint(109.8, 258.0);
			FieldPoint pN14_2_33_1= new FieldPoint(109.8, 258.0);
			FieldPoint pN14_2_34= new FieldPoint(155.4, 244.8);

			FieldPoint pFree1= new FieldPoint(314.4, 531.6);
			FieldPoint pFree2= new FieldPoint(501.6, 184.2);
			FieldPoint pFree3= new FieldPoint(577.2, 182.4);
			FieldPoint pFree4= new FieldPoint(577.8, 497.4);
			FieldPoint pFree5= new FieldPoint(435.6, 468.6);
			FieldPoint pFree6= new FieldPoint(121.8, 504.6);
			FieldPoint pFree7= new FieldPoint(181.2, 263.4);
			FieldPoint pFree8= new FieldPoint(276, 273.6);
			FieldPoint pFree9= new FieldPoint(421.2, 202.8);
			FieldPoint pFree10= new FieldPoint(504.6, 225.6);
			FieldPoint pFree11= new FieldPoint(192.6, 240.6);

			// Each pass is drawn as a Hit from the current ball point to a target, followed by a
			// ReceiveBall from a player's start to the same target: p7 hits to p9, where p4
			// receives; p9 hits to p12, where p6 receives; and so on through p13, p14, p16 and
			// p17.
			DrawLine(p7, p9, enBaseLineType.Hit);
			DrawLine(p4, p9, enBaseLineType.ReceiveBall);
			DrawLine(p9, p12, enBaseLineType.Hit);
			DrawLine(p6, p12, enBaseLineType.ReceiveBall);
			DrawLine(p12, p13, enBaseLineType.Hit);
			DrawLine(p5, p13, enBaseLineType.ReceiveBall);
			DrawLine(p13, p14, enBaseLineType.Hit);
			DrawLine(p8, p14, enBaseLineType.ReceiveBall);
			DrawLine(p14, p16, enBaseLineType.Hit);
			DrawLine(p1, p16, enBaseLineType.ReceiveBall);
			DrawLine(p16, p17, enBaseLineType.Hit);
			DrawLine(p2, p17, enBaseLineType.ReceiveBall);
			// After p2 receives at p17, that player moves with the ball to pN2 and hits to pN3,
			// where p3 receives. That player moves with the ball to pN4 and hits to pN5, which no
			// receive line reaches.
			DrawLine(p17, pN2, enBaseLineType.MoveWithBall);
			DrawLine(pN2, pN3, enBaseLineType.Hit);
			DrawLine(p3, pN3, enBaseLineType.ReceiveBall);
			DrawLine(pN3, pN4, enBaseLineType.MoveWithBall);
			DrawLine(pN4, pN5, enBaseLineType.Hit);
			// The second chain starts at pN6 with a hit to pN7, received by the player coming from
			// pN4, who then hits on to pN8.
			DrawLine(pN6, pN7, enBaseLineType.Hit);
			DrawLine(pN4, pN7, enBaseLineType.ReceiveBall);
			DrawLine(pN7, pN8, enBaseLineType.Hit);
			// These move lines start at earlier pass points or at item starts, for example p16 to
			// pN10 and p7 to pN22, so each player moves on from a point already used in a chain.
			DrawLine(p16, pN10, enBaseLineType.Move);
			DrawLine(pN2, pN12, enBaseLineType.Move);
			DrawLine(pN7, pN14, enBaseLineType.Move);
			DrawLine(p9, pN16, enBaseLineType.Move);
			DrawLine(p12, pN18, enBaseLineType.Move);
			DrawLine(p13, pN20, enBaseLineType.Move);
			DrawLine(p7, pN22, enBaseLineType.Move);
			DrawLine(p14, pN24, enBaseLineType.Move);
			DrawLine(pN6, pN26, enBaseLineType.Move);
			// The two type 7 items each move in two steps, pN14_2_27 to pN14_2_28 to pN14_2_34 and
			// pN14_2_29 to pN14_2_30 to pN14_2_32; the second step of the first item is drawn
			// last, at 687.
			DrawLine(pN14_2_27, pN14_2_28, enBaseLineType.Move);
			DrawLine(pN14_2_29, pN14_2_30, enBaseLineType.Move);
			DrawLine(pN14_2_30, pN14_2_32, enBaseLineType.Move);
			DrawLine(pN14_2_28, pN14_2_34, enBaseLineType.Move);

			// The drill is saved before the verifier runs.
			Save();

			oVerifier.Verify();
		}
	}
}
