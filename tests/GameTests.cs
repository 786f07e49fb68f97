// Each test builds the example's own scene and plays it as a player would, with the example's input lines
// ("N touch... key..."); it asserts what the scripts computed. The engine's state is static: one test at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance for each test, so the constructor gives every test a fresh Battle
/// scene.
/// </summary>
public class GameTests
{
	readonly GameObject player;
	readonly playerTank tank;

	public GameTests()//a fresh battle, nothing saved
	{
		Engine.Reset();
		// Engine.Reset leaves the game's own static fields alone, so the level screen's values are
		// cleared here.
		levelScreenTitleScript.titleStatus = UILevelScreen.levelNum = 0;
		UILevelScreen.newRecordOn = false;
		Program.Battle();
		player = GameObject.Find("genericGameObject1_Tank_2_Down_3");
		tank = player.GetComponent<playerTank>();
	}

	static void Play(params string[] lines)
	{
		foreach (string line in lines)
			Program.Play(line);
	}

	/// <summary>
	/// Pixel (600, 240) falls in the right half, x 400 to 800. Began and ended come in separate
	/// one-frame lines.
	/// </summary>
	static void Burst() => Play("1 600,240,began", "1 600,240,ended");//tap the right pad
	static void Win()//one enemy left, shot ahead
	{
		Play("1 space");
		Burst();
		Play("30");
	}
	/// <summary>
	/// Only live, active objects count, so the inactive prefabs are left out.
	/// </summary>
	static T[] All<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	/// <summary>
	/// The copy starts active and is moved by its scripts from the next frame on.
	/// </summary>
	static GameObject Shoot(GameObject bullet, Vector3 at, Vector3 toward) => (GameObject)UnityEngine.Object.Instantiate(bullet, at, Quaternion.LookRotation(toward));
	/// <summary>
	/// The result lies in -180 to 180 for angles in 0 to 360: a 10, b 350 gives (10 - 350 + 540) %
	/// 360 - 180 = 20, and a 350, b 10 gives -20.
	/// </summary>
	static float Gap(float a, float b) => (a - b + 540) % 360 - 180;//signed angle from b to a
	/// <summary>
	/// Compares angles across the 0/360 wrap, by default to within 0.01 degree.
	/// </summary>
	static void Angle(float expected, float actual, float within = 0.01f) => Assert.InRange(Gap(actual, expected), -within, within);

	[Fact]
	public void TitleAsksForTheLevelScreen()
	{
		Engine.Reset();
		Program.Title();
		Engine.Frame(Program.Step);
		Assert.Equal("levelScreen", Application.loadedLevelName);
	}

	[Fact]
	public void NothingBoughtGivesTheFirstValues()
	{
		Play("1");
		Assert.True(tank.nativeHelicopterModel.active);
		Assert.False(tank.nativeApacheModel.active);
		// With nothing bought, the tuple lists translateSpeed, playerTankHp, the laser count saved
		// in PlayerPrefs and fireCishuLimit.
		Assert.Equal((6, 100, 3, 3), (tank.translateSpeed, tank.playerTankHp, PlayerPrefs.GetInt("laser"), tank.fireCishuLimit));
	}

	[Theory]
	[InlineData(1, true, 9, 150, 5, 4)]
	[InlineData(2, false, 10, 200, 7, 5)]
	[InlineData(3, false, 12, 250, 9, 6)]
	[InlineData(4, false, 14, 300, 12, 8)]
	[InlineData(5, false, 0, 0, 0, 0)]//outside 0 to 4: the component's own values stay
	public void UpgradesPickTheModelAndStats(int bought, bool apache, int speed, int hp, int laser, int shots)
	{
		// Every upgrade key is set to the same level, so each row of the table checks all of them
		// at once.
		foreach (string key in new[] { "buyedapache", "buyedspeed", "buyedhp", "buyedlaser", "buyedbullet" })
			PlayerPrefs.SetInt(key, bought);
		Play("1");
		Assert.Equal((apache, !apache), (tank.nativeApacheModel.active, tank.nativeHelicopterModel.active));
		Assert.Equal((speed, hp, laser, shots), (tank.translateSpeed, tank.playerTankHp, PlayerPrefs.GetInt("laser"), tank.fireCishuLimit));
	}

	[Fact]
	public void LeftPadDragTurnsMovesAndBanksAndTheModelEasesBack()
	{
		// Starts a touch on the left pad, then drags it 60 pixels right for 30 frames, one second.
		Play("1 200,240,began", "30 260,240,moved");
		Vector3 p = player.transform.position;
		Assert.True(player.transform.forward.x > 0.3f);//toward the drag
		Assert.InRange(p.x * p.x + p.z * p.z, 5.5f * 5.5f, 6.01f * 6.01f);//speed 6 for 1 s
		// 328 to 331 is a bank of about -30 degrees, since eulerAngles reports 0 to 360.
		Assert.InRange(tank.apacheModel.transform.eulerAngles.z, 328, 331);//banked to its limit
		Play("1 260,240,ended");
		Assert.Equal(Vector2.zero, tank.oldTouchMovePos);
		Play("30");
		// A second with no touch brings the bank back to within 2 degrees of level.
		Angle(0, tank.apacheModel.transform.eulerAngles.z, 2);
	}

	[Fact]
	public void ClimbAndDescendMoveTheBodyAndTheCameraFollows()
	{
		// Pixel (50, 100) is on the climb button. Two seconds lift the body from y 0.5 to 20.5, 10
		// units a second. The last argument of Assert.Equal is the number of decimals to round to.
		Play("60 50,100,stationary");
		Assert.Equal(20.5f, player.transform.position.y, 2);
		Assert.Equal(15.08f, tank.cameraRotation.transform.localEulerAngles.x, 1);
		Assert.Equal(0.586f, tank.cameraRotation.transform.localPosition.z, 2);
		// Pixel (50, 30) is on the descend button, and one second takes the body from 20.5 down to
		// 11.05.
		Play("30 50,30,stationary");
		Assert.Equal(11.05f, player.transform.position.y, 2);
	}

	[Fact]
	public void ClimbStopsAtTheCeilingAndTheCameraRemapsBothEnds()
	{
		// One frame on the pad, away from the buttons, sets the camera for the starting height:
		// -16 degrees, reported as 344.
		Play("1 200,240,stationary");
		Angle(-16, tank.cameraRotation.transform.localEulerAngles.x);
		Assert.Equal(-0.2837f, tank.cameraRotation.transform.localPosition.z, 3);
		// Five seconds of climbing would pass 40, but the body is held at exactly this height, and
		// the camera's angle and offset follow it.
		Play("150 50,100,stationary");
		Assert.Equal(40.04788f, player.transform.position.y);
		Assert.Equal(45.449f, tank.cameraRotation.transform.localEulerAngles.x, 2);
		Assert.Equal(1.4354f, tank.cameraRotation.transform.localPosition.z, 3);
	}

	[Fact]
	public void RightPadDragTurnsTheTurretThatStaysAboveTheBody()
	{
		// Climbs for 10 frames first, then drags the right pad 60 pixels right for one second.
		Play("10 50,100,stationary", "1 600,240,began", "30 660,240,moved");
		Assert.InRange(tank.tankUp.transform.eulerAngles.y, 45, 60);
		Assert.Equal(player.transform.position.y + 0.5f, tank.tankUp.transform.position.y);
	}

	[Fact]
	public void ReleasingTheRightPadFiresABurstThatKillsTheEnemyAhead()
	{
		Burst();
		Play("8");
		playerBullet[] shots = All<playerBullet>();
		// Three shots a tenth of a second apart fit in 8 frames, and all fly along +z toward the
		// middle enemy.
		Assert.Equal(3, shots.Length);
		Assert.All(shots, s => Assert.True(s.transform.forward.z > 0.99f));
		Assert.True(shots[0].transform.position.z > 10);//flying ahead
		Play("30");
		// Two hits kill an enemy, as the hp test shows. One enemy is gone and one spawned wreck is
		// found, the inactive prefab not counted.
		Assert.Equal(2, All<enemyTank>().Length);
		Assert.Single(All<fadeOut>());
		Assert.Contains("score:1 | 2 enemies left", Program.State());
	}

	[Fact]
	public void BurstLengthFollowsBuyedbulletAndShotsAreATenthApart()
	{
		PlayerPrefs.SetInt("buyedbullet", 4);
		Burst();
		// fireTime changes once per shot, so counting its distinct values counts the shots.
		var times = new List<float> { tank.fireTime };
		for (int i = 0; i < 40; i++)
		{
			Play("1");
			if (tank.fireTime != times.Last())
				times.Add(tank.fireTime);
		}
		// buyedbullet 4 gives 8 shots, as in the upgrade table.
		Assert.Equal(8, times.Count);
		// Zip pairs each time with the one before it. Each gap is 0.1 s plus at most one frame
		// (1/30, about 0.033 s), since time advances only a frame at a time.
		Assert.All(times.Skip(1).Zip(times), t => Assert.InRange(t.First - t.Second, 0.1f, 0.134f));
		Assert.False(tank.fireBullet);
	}

	[Fact]
	public void LaserButtonSweepsBothLinesAndTakesOneLaserOff()
	{
		// Pixel (750, 30) is on the laser button.
		Play("1 750,30,began");
		Assert.True(tank.laserLine1.active && tank.laserLine2.active);
		Assert.Equal(17.33f, tank.laserCenter1.eulerAngles.y, 1);
		Play("20");
		Assert.False(tank.laserLine1.active || tank.laserLine2.active);
		// After 20 more frames, the lines are hidden and the two centres end at -20 and +20
		// degrees.
		Angle(-20, tank.laserCenter1.eulerAngles.y);
		Angle(20, tank.laserCenter2.eulerAngles.y);
		Assert.Contains("laser:2", Program.State());
	}

	[Fact]
	public void LaserAtZeroDoesNotFire()
	{
		PlayerPrefs.SetInt("buyedlaser", 9);//outside 0 to 4: no laser given
		Play("1 750,30,began", "20");
		Assert.False(tank.laserLine1.active);
		Assert.Equal(0, PlayerPrefs.GetInt("laser"));
	}

	[Fact]
	public void EnemyTurretsTurnLevelTowardThePlayerAboveTheirHullsAndFire()
	{
		Play("30 50,100,stationary");
		foreach (enemyTank enemy in All<enemyTank>())
		{
			Transform up = enemy.enemyTankUp.transform;
			Vector3 to = player.transform.position - enemy.transform.position;
			// Atan2(x, z) in degrees is the yaw that faces the player, and Gap absorbs the 0/360
			// wrap.
			Assert.InRange(Gap(up.eulerAngles.y, (float)(System.Math.Atan2(to.x, to.z) * 180 / System.Math.PI)), -1, 1);
			Angle(0, up.eulerAngles.x);
			Angle(0, up.eulerAngles.z);
			// The turrets stay 0.75 above their hulls, as Battle placed them at y 0.5 and 1.25.
			Assert.Equal(enemy.transform.position.y + 0.75f, up.position.y);
			Assert.InRange(enemy.tankState, 1, 4);
			Assert.True(enemy.fireTime > 0);
		}
	}

	[Fact]
	public void EnemiesFireThreeShotsATenthApartThenWaitFiveSeconds()
	{
		enemyTank enemy = All<enemyTank>()[0];
		var times = new List<float>();
		for (int i = 0; i < 200; i++)
		{
			Play("1");
			if (times.Count == 0 || enemy.fireTime != times.Last())
				times.Add(enemy.fireTime);
		}
		// The six fire times form two bursts of three. Shots within a burst are a tenth apart, and
		// the second burst starts five seconds after the first burst's last shot.
		Assert.Equal(6, times.Count);
		Assert.InRange(times[1] - times[0], 0.1f, 0.134f);
		Assert.InRange(times[2] - times[1], 0.1f, 0.134f);
		Assert.InRange(times[3] - times[2], 5f, 5.034f);
	}

	[Fact]
	public void EnemiesPickEveryStateForRandomTimesAndTurnAtTheirRotateSpeed()
	{
		var seen = new HashSet<int>();
		int turns = 0;
		for (int i = 0; i < 300; i++)
		{
			enemyTank[] enemies = All<enemyTank>();
			// Each enemy's yaw, rotateSpeed and startChangeTime are read before the frame, to
			// compare with the values after it.
			float[] yaw = enemies.Select(e => e.transform.eulerAngles.y).ToArray(), speed = enemies.Select(e => e.rotateSpeed).ToArray(), since = enemies.Select(e => e.startChangeTime).ToArray();
			Play("1");
			for (int k = 0; k < enemies.Length; k++)
			{
				enemyTank e = enemies[k];
				seen.Add(e.tankState);
				// rateTime is 7 to 8.5 s in state 3 and 1 to 2.5 s in the other states.
				Assert.InRange(e.rateTime, e.tankState == 3 ? 7 : 1, e.tankState == 3 ? 8.5f : 2.5f);
				if (e.tankState == 3 && !e.canChangeState)
				{
					turns++;
					// During a turn, the yaw moves by rotateSpeed times one frame's 1/30 s.
					Angle(yaw[k] + e.rotateSpeed * Program.Step, e.transform.eulerAngles.y);
					Assert.True(e.startChangeTime != since[k] || e.rotateSpeed == speed[k]);//one speed and direction the whole turn
				}
			}
		}
		Assert.Equal(new[] { 1, 2, 3, 4 }, seen.OrderBy(s => s));
		Assert.True(turns > 0);
	}

	[Fact]
	public void EnemySurvivesOneHitAndDiesOnTheSecond()
	{
		Play("1");
		enemyTank enemy = All<enemyTank>()[0];
		// A player bullet placed on the enemy overlaps its hull, so the next frame's trigger check
		// counts a hit.
		Shoot(tank.bullet, enemy.transform.position, Vector3.forward);
		Play("1");
		Assert.Equal(1, enemy.enemyTankHp);
		Assert.True(enemy);
		Shoot(tank.bullet, enemy.transform.position, Vector3.forward);
		Play("1");
		// The second hit removes both the hull and its turret and scores one point.
		Assert.False(enemy || enemy.enemyTankUp);
		Assert.Equal(1, scoreDisplayScript.score);
	}

	[Fact]
	public void EnemyBulletHitsThePlayerForThreeHp()
	{
		Play("1");
		// The shot starts 3 behind the player and moves 40/30, about 1.33, a frame. Triggers are
		// checked before Update moves it, so the overlap (centres under 1.25 apart) is found on
		// the third frame, at z -0.33.
		Shoot(All<enemyTank>()[0].bullet, player.transform.position + new Vector3(0, 0, -3), Vector3.forward);
		Play("3");
		// One hit takes 3 hp.
		Assert.Equal(97, tank.playerTankHp);
		Assert.NotNull(GameObject.Find("beHit"));
	}

	[Fact]
	public void EnemyBulletOnAWreckedPlayerShowsTheDestroyEffectAndTakesNoHp()
	{
		Play("1");
		tank.playerTankHp = 0;
		// Starting 2 behind, the hit comes on the second frame. With hp at 0, the shot shows the
		// destroy effect and takes no hp.
		Shoot(All<enemyTank>()[0].bullet, player.transform.position + new Vector3(0, 0, -2), Vector3.forward);
		Play("2");
		Assert.Equal(0, tank.playerTankHp);
		Assert.NotNull(GameObject.Find("beDestroy"));
	}

	[Fact]
	public void EnemyBulletFliesFortyASecondIsGoneAtEightSecondsAndSceneryStopsIt()
	{
		GameObject prefab = All<enemyTank>()[0].bullet;
		GameObject away = Shoot(prefab, new Vector3(0, 50, 0), Vector3.up), down = Shoot(prefab, new Vector3(30, 3, 0), -Vector3.up);
		Play("30");
		// 30 frames at 40 a second: 50 + 40 = 90.
		Assert.Equal(90f, away.transform.position.y, 1);
		// The downward shot meets the ground box, which is untagged scenery.
		Assert.False(down);
		// At 240 frames in all, 8 s, the shot is still there, and two frames later it is gone.
		Play("210");
		Assert.True(away);
		Play("2");
		Assert.False(away);
		Assert.True(player);
	}

	[Fact]
	public void HudTextsFollowTheGame()
	{
		Play("1");
		// The texts appear in the order Battle made them.
		Assert.Contains("hp:100 | score:0 | 3 enemies left | laser:3", Program.State());
		Burst();
		Play("1 750,30,began", "40");
		// hp is read back rather than fixed, since it can change during the 40 frames.
		Assert.Contains("hp:" + tank.playerTankHp + " | score:1 | 2 enemies left | laser:2", Program.State());
		Assert.True(tank.playerTankHp < 100);
	}

	[Fact]
	public void HpBelowOneLosesTheBattle()
	{
		// 3000 frames is 100 s with no input. Play stops running frames once the level load
		// happens.
		Play("3000");
		Assert.Equal("gameToMenu", Application.loadedLevelName);
		Assert.Equal(2, levelScreenTitleScript.titleStatus);
		Assert.True(tank.playerTankHp < 1);
	}

	[Fact]
	public void ReachingTheEnemyTotalWinsAndUnlocksTheNextLevel()
	{
		Win();
		Assert.Equal("gameToMenu", Application.loadedLevelName);
		// titleStatus 1 is a win, and biggestLevel goes from 0 to 1.
		Assert.Equal((1, 1), (levelScreenTitleScript.titleStatus, PlayerPrefs.GetInt("biggestLevel")));
	}

	[Fact]
	public void WinningAnEarlierLevelUnlocksNothing()
	{
		PlayerPrefs.SetInt("biggestLevel", 2);
		// Level 1 is below the unlocked level 2, so biggestLevel stays at 2.
		UILevelScreen.levelNum = 1;
		Win();
		Assert.Equal((1, 2), (levelScreenTitleScript.titleStatus, PlayerPrefs.GetInt("biggestLevel")));
	}

	[Fact]
	public void LeavingTheBattleSavesAHigherBestScore()
	{
		Win();
		// Three kills give score 3, above the unsaved default of 0.
		Assert.Equal(3, PlayerPrefs.GetInt("bestscore"));
		Assert.True(UILevelScreen.newRecordOn);
	}

	[Fact]
	public void ALowerScoreKeepsTheBestOne()
	{
		PlayerPrefs.SetInt("bestscore", 10);
		UILevelScreen.newRecordOn = true;
		Win();
		Assert.Equal(10, PlayerPrefs.GetInt("bestscore"));
		Assert.False(UILevelScreen.newRecordOn);
	}

	[Fact]
	public void PopupShowsAtItsStartDriftsUpForASecondAndHides()
	{
		Play("1");
		// renderMe is static, and setting it directly makes the popup show on the next frame, as
		// the asserts check.
		hpPlus.renderMe = true;
		Play("1");
		GameObject popup = GameObject.Find("genericGameObject8_hpPlus");
		Assert.True(popup.GetComponent<exSpriteFont>().enabled);
		// The popup starts at y -0.1233893 and rises 0.2 a second, so one frame adds 0.2/30.
		Assert.Equal(-0.1233893f + 0.2f / 30, popup.transform.localPosition.y, 4);
		Play("40");
		Assert.False(popup.GetComponent<exSpriteFont>().enabled);
		// After 42 frames, over a second, it is hidden and sits 0.2 above its start.
		Assert.Equal(-0.1233893f + 0.2f, popup.transform.localPosition.y, 2);
	}

	[Fact]
	public void ShadowFollowsTheHelicopterWithItsYawLessNinety()
	{
		Play("1 200,240,began", "30 260,240,moved");
		Transform shadow = GameObject.Find("shadow").transform, body = player.transform;
		Assert.Equal((body.position.x, 0f, body.position.z), (shadow.position.x, shadow.position.y, shadow.position.z));
		// The shadow lies on y 0 under the body, with its yaw 90 degrees less.
		Angle(body.eulerAngles.y - 90, shadow.eulerAngles.y);
	}

	[Fact]
	public void GunsAimAtThePlayer()
	{
		Play("30 50,100,stationary");
		Transform gun = GameObject.Find("genericGameObject1_Tanket_1_High_of_2").transform;
		Vector3 miss = gun.forward - (player.transform.position - gun.position).normalized;
		// The gap between the two unit vectors is under 0.001, so the gun points at the player.
		Assert.True(miss.sqrMagnitude < 1e-6f);
	}

	[Fact]
	public void WreckPlaysItsAnimationAtTwoSecondsAndIsGoneAtEight()
	{
		// A wreck copy is placed 60 ahead, away from the player and the enemies.
		var wreck = (GameObject)UnityEngine.Object.Instantiate(tank.bullet.GetComponent<playerBullet>().beDestroy, new Vector3(0, 0, 60), Quaternion.identity);
		Play("59");
		Assert.False(wreck.animation.isPlaying);
		// 59 frames is 1.97 s and 61 frames is 2.03 s, so the animation starts at 2 s.
		Play("2");
		Assert.True(wreck.animation.isPlaying);
		// After 241 frames, about 8.03 s, the wreck is gone.
		Play("180");
		Assert.False(wreck);
		Assert.True(player);
	}
}
