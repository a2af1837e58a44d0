/*
 * Drives the whole game through GameRun, one case per test: a run starts at the title, takes tap,
 * drag, wait and back commands, and is checked through its printed lines and through private
 * fields of MainScript and GameGUI read by reflection. Each test builds its own GameRun inside
 * using, so the console is given back when it ends. Many tests begin with ToAiming and Shoot, then
 * set positions straight on objects in R (passers-by, flag, ball) to force a hit, a cup-in or a
 * landing. RunUntil then steps frame by frame until the status changes. Prefs pass from one run to
 * the next only through the file at GameRun.PrefsPath.
 */
using System.IO;
using jp.galbenor.ekigolf;
using UnityEngine;
using Xunit;

/// <summary>One test a job, each through the start's stage, input commands and stand-ins.</summary>
public class GameTests
{
    [Fact]
    public void ExampleGamePlaysThreeBallsToTheResult()
    {
        using (GameRun game = new GameRun())
        {
            // Each line of example.txt beside the test binary is one input command; all of them
            // run in order, and what they print is kept for the checks below.
            string printed = game.Run(File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "example.txt")));
            Assert.Equal("RESULT", game.Status);
            Assert.Equal(0, game.Get<int>("restBall"));
            Assert.True(game.Get<int>("totalHitCount") > 0);
            Assert.Contains("sound: se_hito0_mikan", printed);
            // The line sent to the leaderboard is built from the final score field, so the score
            // sent must equal the score kept.
            Assert.Contains("activity: sendIntScore(YOUR_LEADER_BOARD_ID, " + game.Get<int>("score") + ")", printed);
            Assert.Contains("activity: shareText(", printed);
            Assert.Contains("activity: showRanking()", printed);
        }
    }

    [Fact]
    public void StartShowsTheTitleTheAdByLanguageAndAsksForSignIn()
    {
        using (GameRun game = new GameRun())
        {
            // Before any input the game sits on the title, with the camera at a fixed title spot.
            Assert.Equal("TITLE", game.Status);
            Assert.Equal(new Vector3(1.45f, 0.93f, 2.23f), R.mainCamera.transform.position);
            Assert.Contains("activity: showAd(admob, YOUR_ADMOB_UNIT_ID, -1)", game.Output);
            Assert.Contains("activity: gameCenterLogin()", game.Output);
        }
        using (GameRun game = new GameRun(language: "ja-JP"))
        {
            Assert.Contains("activity: showAd(nend, YOUR_NEND_API_KEY, 0)", game.Output);
            Assert.Equal("gameUIs04", R.textureGameUI.name);
        }
    }

    [Fact]
    public void SoundSwitchesToggleSilenceAndAreReadBackAfterARestart()
    {
        using (GameRun game = new GameRun())
        {
            // After the 1.5 s title wait, the three switches along y 1056 are tapped; each starts
            // on, so one tap each turns all three off.
            game.Run("wait 1.5", "tap 410 1056", "tap 500 1056", "tap 590 1056");
            Assert.False(SoundControl.enabledBgm);
            Assert.False(SoundControl.enabledSe);
            Assert.False(SoundControl.enabledVoice);
            // The train's AudioSource follows the sound-effects switch through its volume: 0 while
            // off, DEFAULT_VOLUME once it is tapped back on in the second run.
            Assert.Equal(0f, R.train.GetComponent<AudioSource>().volume);
            string printed = game.Run("tap 120 260", "wait 4");
            Assert.Equal("CAM_CONTROL", game.Status);
            Assert.DoesNotContain("sound: ", printed);
            game.Run("back");
        }
        // As in a new process, the switches start on until the stored ones are read.
        SoundControl.enabledBgm = SoundControl.enabledSe = SoundControl.enabledVoice = true;
        using (GameRun game = new GameRun(keepPrefs: true))
        {
            Assert.False(SoundControl.enabledBgm);
            Assert.False(SoundControl.enabledSe);
            Assert.False(SoundControl.enabledVoice);
            Assert.Equal(0f, R.train.GetComponent<AudioSource>().volume);
            // Only the middle switch, at 500 1056, is tapped, so effects come back on while music
            // and voice stay off, as the three checks on printed sounds show.
            game.Run("wait 1.5", "tap 500 1056");
            Assert.True(SoundControl.enabledSe);
            Assert.Equal(SoundControl.DEFAULT_VOLUME, R.train.GetComponent<AudioSource>().volume);
            string printed = game.Run("tap 120 260", "wait 4");
            Assert.Contains("sound: se_", printed);
            Assert.DoesNotContain("sound: bgm", printed);
            Assert.DoesNotContain("sound: shotAnnounce", printed);
        }
    }

    [Fact]
    public void HowToPlayOpensAndTheNextTapClosesIt()
    {
        using (GameRun game = new GameRun())
        {
            // 520 260 opens how-to-play; while it shows, the play button at 120 260 is not taken
            // as tapped.
            game.Run("wait 1.5", "tap 520 260", "wait 1");
            Assert.True(game.Gui.isShowHowToPlay());
            Assert.False(game.Gui.isTappedTitlePlayButton(new Vector2(120, 260)));
            // Any tap closes it; 1.5 s later the play button answers again, and the status is
            // still TITLE.
            game.Run("tap 320 600", "wait 1.5");
            Assert.False(game.Gui.isShowHowToPlay());
            Assert.True(game.Gui.isTappedTitlePlayButton(new Vector2(120, 260)));
            Assert.Equal("TITLE", game.Status);
        }
    }

    [Fact]
    public void RankingShowsWhenSignedInElseAsksToLogIn()
    {
        using (GameRun game = new GameRun())
        {
            // 50 1056 on the title is the ranking button, and a new run starts signed in.
            Assert.Contains("activity: showRanking()", game.Run("wait 1.5", "tap 50 1056"));
            // Signing out through the activity's field turns the same tap into a login alert.
            EkiGolfActivity.me.signedIn = false;
            string printed = game.Run("tap 50 1056");
            Assert.Contains("activity: simpleAlert(Please login score ranking., , )", printed);
            Assert.DoesNotContain("showRanking", printed);
        }
    }

    [Fact]
    public void PlayFliesTheCameraToTheTeeWithMusicButtonAndAnnouncement()
    {
        using (GameRun game = new GameRun())
        {
            // ToAiming waits out the title, taps play at 120 260 and gives the camera flight 4 s.
            string printed = game.ToAiming();
            Assert.Equal("CAM_CONTROL", game.Status);
            // Behind the ball, away from the flag, 1.4 off and low.
            Vector3 cam = R.mainCamera.transform.position;
            // The ball starts at (5.9, 0, -0.9), so x 7.3 and z -0.9 put the camera on the ball's
            // +x side, on its z line.
            Assert.Equal(7.3f, cam.x, 2);
            Assert.Equal(0.05f, cam.y, 2);
            Assert.Equal(-0.9f, cam.z, 2);
            Assert.Contains("sound: bgm", printed);
            Assert.Contains("sound: shotAnnounce1_01", printed);
            // While aiming, the shot button at 120 210 is live and the guide particles play.
            Assert.True(game.Gui.isTappedShotButton(new Vector2(120, 210)));
            Assert.True(R.guideEffect.particleSystem.isPlaying);
        }
    }

    [Fact]
    public void DragTurnsTheAimClampsItAndHidesWhatBlocksTheBall()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            // A 600 px drag from left to right across the 640 px screen over 1 s turns the aim by
            // -46.875 degrees.
            game.Run("drag 20 600 620 600 1");
            Assert.Equal(-46.875f, game.Get<float>("camRotationX"), 2);
            // Before the drag, the camera-to-ball direction points along -x, at 180 degrees; after
            // the -46.875 degree turn, atan2 gives 180 - 46.875 = 133.125.
            Vector3 toBall = R.ball.transform.position - R.mainCamera.transform.position;
            Assert.Equal(133.125f, Mathf.Atan2(toBall.z, toBall.x) * 180f / Mathf.PI, 1);
            // A 1000 px drag down is clamped at camRotationY 6, which pitches the camera 10
            // degrees about x; the same drag back up is clamped at -8.
            game.Run("drag 300 100 300 1100 1");
            Assert.Equal(6f, game.Get<float>("camRotationY"));
            Assert.Equal(10f, R.mainCamera.transform.rotation.eulerAngles.x, 2);
            game.Run("drag 300 1100 300 100 1");
            Assert.Equal(-8f, game.Get<float>("camRotationY"));

            // benchiD is put halfway between ball and camera, on the line of sight, so 0.4 s later
            // its renderer is off; once it is moved aside, the renderer is on again.
            GameObject bench = GameObject.Find("benchiD");
            bench.transform.position = (R.ball.transform.position + R.mainCamera.transform.position) * 0.5f;
            game.Run("wait 0.4");
            Assert.False(bench.renderer.enabled);
            bench.transform.position = new Vector3(5.6f, 0.1f, -1.6f);
            game.Run("wait 0.4");
            Assert.True(bench.renderer.enabled);
        }
    }

    [Fact]
    public void TwoPressesGivePowerCurveAndAShot()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            game.Shoot(0.3f, 1.4f);
            // The first press, 0.3 s after the shot button, sets power between 0.3 and 0.45; the
            // second, 1.4 s after that, sets the curve within -1 to 1.
            ShotGageGUI gauge = R.root.GetComponent<ShotGageGUI>();
            float power = gauge.getPower(), curve = gauge.getCurve();
            Assert.InRange(power, 0.3f, 0.45f);
            Assert.InRange(curve, -1f, 1f);
            Assert.True(game.RunUntil(() => game.Status == "SHOT", 1f));
            Vector3 moving = game.Get<Vector3>("ballMoving");
            // Launch speed is power * 0.6 + 0.4, so power 0.3 gives a ballMoving length of 0.58;
            // curveAngle is curve * 15, up to 15 degrees either way.
            Assert.Equal(power * 0.6f + 0.4f, moving.magnitude, 2);
            Assert.Equal(curve * 15f, game.Get<float>("curveAngle"), 3);
        }
        // At 30 frames a second the swing's eased frame goes from 10 straight to 12: the shot still goes.
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            Application.targetFrameRate = 30;
            game.Shoot(0.3f, 1.4f);
            game.Run("wait 0.5");
            Assert.Equal("SHOT", game.Status);
        }
    }

    [Fact]
    public void ALateOrOutOfRangeSecondPressIsAMissWithTheSameBall()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            // Out of range: the second press comes while the marker is still going out.
            game.Shoot(0.2f, 0.3f);
            Assert.Equal("SUKARI", game.Status);
            // A miss returns to CAM_CONTROL within 2 s.
            Assert.True(game.RunUntil(() => game.Status == "CAM_CONTROL", 2f));
            // Late: no second press before the marker is back.
            game.Run("tap 120 210", "wait 0.2", "tap 300 300", "wait 2");
            Assert.Equal("SUKARI", game.Status);
            Assert.True(game.RunUntil(() => game.Status == "CAM_CONTROL", 2f));
            // After both misses restBall is still 3 and the ball is back on the tee, so a miss
            // costs no ball.
            Assert.Equal(3, game.Get<int>("restBall"));
            Assert.Equal(new Vector3(5.9f, 0f, -0.9f), R.ball.transform.position);
        }
    }

    [Fact]
    public void FlightScoresDistanceBouncesAtHalfSpeedStopsAndPaysTheNiceShot()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            // Empty arrays move all 23 passers-by to z -5, off the ball's line, so nothing is hit.
            GameRun.LineUp(new int[0], new float[0]);
            // Presses at 0.75 and 0.85 s give a strong shot that counts as a nice shot.
            game.Shoot(0.75f, 0.85f);
            Assert.True(game.RunUntil(() => game.Status == "SHOT", 1f));
            Assert.True(game.Get<bool>("niceShotFlg"));
            // Up to the first bounce: 1 point a 0.01 of travel.
            float travelled = 0f, before;
            Vector3 last = R.ball.transform.position;
            int startScore = game.Get<int>("distanceScore");
            // Each pass runs one frame. The first frame in which the vertical speed turns from
            // falling to rising is the bounce, and it ends the loop before its travel is added.
            while (true)
            {
                Vector3 moving = game.Get<Vector3>("ballMoving");
                before = moving.magnitude;
                game.Run("wait 0.0167");
                if (moving.y < 0f && game.Get<Vector3>("ballMoving").y > 0f) break;
                travelled += Vector3.Distance(last, R.ball.transform.position);
                last = R.ball.transform.position;
                // distanceScore grows by one for each 0.01 of path, so 1.234 of travel gives 123
                // points; the range of -1 to 1 allows for rounding.
                Assert.InRange(game.Get<int>("distanceScore") - startScore - (int)(travelled / 0.01f), -1, 1);
            }
            Assert.True(travelled > 1f);
            // Half the speed, less this frame's gravity.
            Assert.InRange(game.Get<Vector3>("ballMoving").magnitude, before * 0.5f - 0.005f, before * 0.5f + 0.005f);
            int score = game.Get<int>("score");
            int distance = game.Get<int>("distanceScore");
            // RunUntil uses its default of 30 s, 1800 frames.
            Assert.True(game.RunUntil(() => game.Status == "REPORT"));
            Assert.True(game.Get<Vector3>("ballMoving").magnitude < 0.1f);
            Assert.Equal(0f, R.ball.transform.position.y, 2);
            Assert.Equal(1000, game.Get<int>("bonusScore"));
            // At the stop, the score has gained the 1000 nice-shot bonus plus the distance scored
            // since the bounce.
            Assert.Equal(score + 1000 + game.Get<int>("distanceScore") - distance, game.Get<int>("score"));
        }
    }

    [Fact]
    public void HittingPassersByScoresByTheTableWithTheComboAndItsAchievements()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            // Five passers-by stand 0.25 apart on z -0.9, from 5.45 down to 4.45, with index 12
            // nearest the tee at 5.9, so the ball meets them in that order.
            GameRun.LineUp(new[] { 12, 1, 2, 3, 4 }, new[] { 5.45f, 5.2f, 4.95f, 4.7f, 4.45f });
            game.Shoot(0.3f, 1.45f);
            // The table's entry for each passer-by and hit, times the combo multiplier.
            int[] expected = { 10000, 6000, 10000, 13200, 14400 };
            for (int hit = 1; hit <= 5; hit++)
            {
                // bonusScore is read before each hit, so the difference is that hit's payout
                // alone.
                int bonus = game.Get<int>("bonusScore");
                Assert.True(game.RunUntil(() => game.Status == "HIT", 10f));
                Assert.Equal(hit, game.Get<int>("hitCount"));
                Assert.Equal(expected[hit - 1], game.Get<int>("bonusScore") - bonus);
                // Each hit shows a status object in GameGUI that is cleared once the status leaves
                // HIT, within 2 s.
                Assert.NotNull(GameRun.Get<GameObject>(game.Gui, "statusObject"));
                Assert.True(game.RunUntil(() => game.Status != "HIT", 2f));
                Assert.Null(GameRun.Get<GameObject>(game.Gui, "statusObject"));
            }
            // Five hits in one shot earn the five-combo achievement, and hitting one of these
            // passers-by earns another.
            Assert.Contains("activity: sendAchievement(YOUR_ACHIEVEMENT_KABUKI_ID, 100)", game.Output);
            Assert.Contains("activity: sendAchievement(YOUR_ACHIEVEMENT_5_HIT_COMBO_ID, 100)", game.Output);
            Assert.Contains("sound: se_hito12_tak", game.Output);
        }
    }

    /// <summary>Aims at the flag, put where the shot passes low, and shoots.</summary>
    static void ShootIntoTheCup(GameRun game)
    {
        GameRun.LineUp(new int[0], new float[0]);
        // The flag goes on the ball's line at x 5.45, 0.45 from the tee, before the camera flies
        // in.
        R.hata.transform.position = new Vector3(5.45f, 0f, -0.9f);
        game.ToAiming();
        game.Shoot(0.3f, 1.45f);
        Assert.True(game.RunUntil(() => game.Status == "CUPIN", 5f));
    }

    [Fact]
    public void CupInPaysThirtyThousandOnTheFirstBallElseByTheBallsLeft()
    {
        using (GameRun game = new GameRun())
        {
            ShootIntoTheCup(game);
            // restBall is still 3 on this first ball, so the cup-in pays the full 30000 with the
            // hole-in-one sound and achievement.
            Assert.Equal(30000, game.Get<int>("bonusScore"));
            Assert.Contains("sound: holeinone01", game.Output);
            Assert.Contains("activity: sendAchievement(YOUR_ACHIEVEMENT_HOLE_IN_ONE_ID, 100)", game.Output);
            Assert.True(game.RunUntil(() => game.Status == "REPORT", 3f));
            Assert.False(R.ball.renderer.enabled);
            // A hole in one ends the game: the next button leads to the result, and its share text.
            game.Run("wait 4", "tap 120 210", "wait 4");
            Assert.Equal("RESULT", game.Status);
            Assert.Contains("shareText(Yeah! Hole in one!!", game.Run("tap 120 1056"));
        }
        using (GameRun game = new GameRun())
        {
            game.Run("wait 1");
            // With restBall set to 2, the payout halves to 15000, with the plain cup-in sound and
            // achievement.
            game.Set("restBall", 2);
            ShootIntoTheCup(game);
            Assert.Equal(15000, game.Get<int>("bonusScore"));
            Assert.Contains("sound: cupin01", game.Output);
            Assert.Contains("activity: sendAchievement(YOUR_ACHIEVEMENT_CUP_IN_ID, 100)", game.Output);
        }
    }

    /// <summary>From the tee toward the track, when the train is away: out of bounds.</summary>
    static void ShootOutOfBounds(GameRun game)
    {
        game.ToAiming();
        // The drag turns the aim toward the track, and 5.5 s lets the train go by before the shot.
        game.Run("drag 20 600 620 600 1", "wait 5.5");
        game.Shoot(0.5f, 1.2f);
        Assert.True(game.RunUntil(() => game.Status == "OB", 10f));
    }

    [Fact]
    public void OutOfBoundsCostsThreeThousandAndPutsTheBallBackOffTheEdgeItCrossed()
    {
        using (GameRun game = new GameRun())
        {
            ShootOutOfBounds(game);
            // Out of bounds takes 3000 off through bonusScore and shows a status object.
            Assert.Equal(-3000, game.Get<int>("bonusScore"));
            Assert.NotNull(GameRun.Get<GameObject>(game.Gui, "statusObject"));
            Assert.True(game.RunUntil(() => game.Status == "REPORT", 5f));
            // It crossed the front edge, z = 0.1: it is put back 0.3 inside it, on the platform.
            Vector3 ball = R.ball.transform.position;
            Assert.Equal(-0.2f, ball.z, 3);
            Assert.Equal(0f, ball.y);
            // Util.isInner checks that the ball's x, z point lies inside R.groundVecs.
            Assert.True(Util.isInner(R.groundVecs, new Vector2(ball.x, ball.z)));
        }
    }

    [Fact]
    public void TheBgmLoopPlaysTheOutOfBoundsTuneWhileTheBallIsOut()
    {
        using (GameRun game = new GameRun())
        {
            ShootOutOfBounds(game);
            // The tune shows up as an ob sound line within 60 s while GameGUI holds songBase;
            // tapping next removes songBase, and the next 60 s play only bgm.
            Assert.True(game.RunUntil(() => game.Output.Contains("sound: ob"), 60f));
            Assert.NotNull(GameRun.Get<GameObject>(game.Gui, "songBase"));
            game.Run("tap 120 210");
            Assert.Null(GameRun.Get<GameObject>(game.Gui, "songBase"));
            string printed = game.Run("wait 60");
            Assert.Contains("sound: bgm", printed);
            Assert.DoesNotContain("sound: ob", printed);
        }
    }

    [Fact]
    public void TheTrainLoopsAndAHitPausesItUntilAHitOnSomethingElse()
    {
        using (GameRun game = new GameRun())
        {
            // The shot toward the track as the train passes.
            game.Run("wait 1.5", "tap 120 260", "wait 4", "drag 20 600 620 600 1", "wait 0.5");
            // Here the wait after the drag is 0.5 s, not the 5.5 s of the out-of-bounds shot, so
            // the ball meets the train.
            game.Shoot(0.5f, 1.2f);
            // A hit on the train stops it: its x holds over 1 s, through the report and after the
            // next ball begins.
            Assert.True(game.RunUntil(() => !game.Get<bool>("isTrainMoving"), 10f));
            float x = R.train.transform.position.x;
            game.Run("wait 1");
            Assert.Equal(x, R.train.transform.position.x);
            Assert.True(game.RunUntil(() => game.Status == "REPORT", 10f));
            game.Run("wait 4", "tap 120 210", "wait 3");
            Assert.Equal(x, R.train.transform.position.x);
            // The next ball, short, bounces on the platform: the train goes on.
            GameRun.LineUp(new int[0], new float[0]);
            // A weak first press and a late second keep the ball short, on the platform.
            game.Shoot(0.1f, 1.65f);
            Assert.True(game.RunUntil(() => game.Get<bool>("isTrainMoving"), 15f));
            game.Run("wait 1");
            Assert.NotEqual(x, R.train.transform.position.x);
            // Past the last point it starts again from the first.
            Assert.True(game.RunUntil(() => R.train.transform.position.x > 15.5f, 30f));
            Assert.True(game.RunUntil(() => R.train.transform.position.x < -8.5f, 1f));
            game.Run("wait 2.5");
            Assert.InRange(R.train.transform.position.x, -6.6f, -6.4f);
        }
    }

    [Fact]
    public void TheReportShowsTheNextButtonAndCountersAndTheOnTheTrainAchievement()
    {
        using (GameRun game = new GameRun())
        {
            game.ToAiming();
            game.Shoot(0.3f, 1.45f);
            Assert.True(game.RunUntil(() => game.Status == "SHOT", 1f));
            // The ball comes down slowly onto the kiosk's roof and rests there.
            R.ball.transform.position = new Vector3(2.6f, 0.75f, -1.65f);
            // Setting the position and a small downward ballMoving drops the ball straight onto
            // the kiosk roof; resting there earns the on-the-train achievement.
            game.Set("ballMoving", new Vector3(0f, -0.05f, 0f));
            Assert.True(game.RunUntil(() => game.Status == "REPORT", 2f));
            Assert.Contains("activity: sendAchievement(YOUR_ACHIEVEMENT_ON_THE_TRAIN_ID, 100)", game.Output);
            // The shot used one of the three balls, so 2 are left.
            Assert.Equal(2, game.Get<int>("restBall"));
            game.Run("wait 4");
            Assert.NotNull(GameRun.Get<GameObject>(game.Gui, "btnNext"));
            Assert.NotNull(GameRun.Get<CounterData>(game.Gui, "reportDistanceCounter"));
            Assert.NotNull(GameRun.Get<CounterData>(game.Gui, "reportHitCounter"));
            Assert.NotNull(GameRun.Get<CounterData>(game.Gui, "reportAddScoreCounter"));
            Assert.Contains("sound: voice_hai3_01", game.Output);
            // A tap beside the next button leaves the report and its counters.
            game.Run("tap 500 600");
            // The tap at 500 600 misses the next button, so the status stays REPORT and its
            // counters stay shown.
            Assert.Equal("REPORT", game.Status);
            Assert.NotNull(GameRun.Get<GameObject>(game.Gui, "statusObject"));
            Assert.NotNull(GameRun.Get<CounterData>(game.Gui, "reportDistanceCounter"));
            // The next button at 120 210 leads to READY and removes btnNext.
            game.Run("tap 120 210", "wait 0.5");
            Assert.Equal("READY", game.Status);
            Assert.Null(GameRun.Get<GameObject>(game.Gui, "btnNext"));
        }
    }

    /// <summary>One ball, straight at the flag through one passer-by, as the last ball.</summary>
    static void PlayLastBallToTheResult(GameRun game)
    {
        game.ToAiming();
        // Only passer-by 0 stands on the line, at 5.2, and restBall 1 makes this the last ball.
        GameRun.LineUp(new[] { 0 }, new[] { 5.2f });
        game.Set("restBall", 1);
        game.Shoot(0.3f, 1.4f);
        Assert.True(game.RunUntil(() => game.Status == "REPORT"));
        game.Run("wait 4", "tap 120 210", "wait 4");
        Assert.Equal("RESULT", game.Status);
    }

    [Fact]
    public void TheResultRanksKeepsAndSendsTheDailyBestRetriesSharesAndOpensMoreApps()
    {
        // The prefs file is seeded with today's day and a best of 99999, so the played score,
        // under 9999, loses to the stored best.
        int today = Util.getToday();
        File.WriteAllLines(GameRun.PrefsPath, new[] { "lastDay=" + today, "todayHighScore=99999" });
        using (GameRun game = new GameRun(keepPrefs: true))
        {
            PlayLastBallToTheResult(game);
            int score = game.Get<int>("score");
            Assert.InRange(score, 5000, 9999);
            // The rank strip of a total from 5000: index 9 of the grid, column 1 row 2.
            GameObject rank = GameRun.Get<GameObject>(game.Gui, "statusObject").transform.children[^1].gameObject;
            // Unity texture offsets count v from the bottom. The strip 516 px from the left and
            // 660 px down a 2048 px atlas, 64 px tall, gives u = 0.2520 and v = 1 - 724/2048 =
            // 0.6465.
            Assert.Equal(516f / 2048f, rank.renderer.material.mainTextureOffset.x, 4);
            Assert.Equal(1f - 660f / 2048f - 64f / 2048f, rank.renderer.material.mainTextureOffset.y, 4);
            // The stored 99999 is sent, not the lower score just played.
            Assert.Contains("activity: sendIntScore(YOUR_LEADER_BOARD_ID, 99999)", game.Output);
            // Counts the live entries in AndroidJNI.refs before the share tap; the same count
            // afterwards shows the share holds no new reference.
            int live = AndroidJNI.refs.FindAll(r => r != null).Count;
            Assert.Contains("shareText(" , game.Run("tap 120 1056"));
            Assert.Equal(live, AndroidJNI.refs.FindAll(r => r != null).Count);
            Assert.Contains("Woman,Natural enemy of the crow!", game.Output);
            // 520 1056 on the result screen opens the store page for more apps.
            Assert.Contains("activity: openUrl(https://play.google.com/store/apps/developer?id=Welrorex%20Nortatec)", game.Run("tap 520 1056"));
            // Retry resets the round: 3 balls, score 0, and the ball back on the tee.
            game.Run("tap 120 210", "wait 3");
            Assert.Equal("CAM_CONTROL", game.Status);
            Assert.Equal(3, game.Get<int>("restBall"));
            Assert.Equal(0, game.Get<int>("score"));
            Assert.Equal(new Vector3(5.9f, 0f, -0.9f), R.ball.transform.position);
        }
        // A new day forgets yesterday's best; signed out, nothing is sent.
        File.WriteAllLines(GameRun.PrefsPath, new[] { "lastDay=" + (today - 1), "todayHighScore=99999" });
        using (GameRun game = new GameRun(keepPrefs: true, language: "ja-JP"))
        {
            // Signed out, no score is sent and the ranking button at 320 1056 gives the login
            // alert, yet the day's best is still written to the file.
            EkiGolfActivity.me.signedIn = false;
            game.ToAiming();
            GameRun.LineUp(new int[0], new float[0]);
            game.Set("restBall", 1);
            game.Shoot(0.3f, 1.4f);
            Assert.True(game.RunUntil(() => game.Status == "REPORT"));
            game.Run("wait 4", "tap 120 210", "wait 4");
            Assert.DoesNotContain("sendIntScore", game.Output);
            // The stored day is one before today, so the 99999 is dropped and this score becomes
            // todayHighScore.
            Assert.Contains("todayHighScore=" + game.Get<int>("score"), File.ReadAllText(GameRun.PrefsPath));
            Assert.Contains("shareText(駅のホームでゴルフに挑戦! 今日のスコア" + game.Get<int>("score") + "pts.", game.Run("tap 120 1056"));
            Assert.Contains("activity: simpleAlert(Please login score ranking., , )", game.Run("tap 320 1056"));
        }
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        using (GameRun game = new GameRun())
        {
            game.Run("wait 1", "back");
            Assert.True(Application.quit);
            Assert.True(File.Exists(GameRun.PrefsPath));
        }
    }

    [Fact]
    public void PassersByAndPolesTurnToTheCameraEveryFrame()
    {
        using (GameRun game = new GameRun())
        {
            // The check runs 0.5 s after play, while the camera is still on its flight to the tee.
            game.Run("wait 1.5", "tap 120 260", "wait 0.5");
            // They turn about y alone and stay upright, whatever the camera's height.
            foreach (GameObject hito in R.hitoModels) AssertFacesCamera(hito, new Vector3(0f, 0f, 1f));
            foreach (GameObject pole in R.poleModels) AssertFacesCamera(pole, new Vector3(1f, 0f, 0f));
        }
    }

    static void AssertFacesCamera(GameObject model, Vector3 front)
    {
        // The camera offset is flattened to x and z and normalised, so only the turn about y is
        // compared.
        Vector3 toCam = R.mainCamera.transform.position - model.transform.position;
        toCam = new Vector3(toCam.x, 0f, toCam.z).normalized;
        // A dot above 0.999 allows about 2.6 degrees between the model's rotated front and the
        // flat direction to the camera; the second check holds its up axis within the same angle
        // of world up.
        Assert.True(Vector3.Dot(model.transform.rotation * front, toCam) > 0.999f, model.name);
        Assert.True((model.transform.rotation * Vector3.up).y > 0.999f, model.name);
    }

    [Fact]
    public void CameraRollOrbitsLiftsItsCentreAndPutsTheCubeWhereTheRayMeetsThePlatform()
    {
        using (GameRun game = new GameRun(cameraRoll: true))
        {
            cameraRoll_js roll = GameObject.Find("Main Camera").GetComponent<cameraRoll_js>();
            game.Run("wait 1");
            // 10 degrees a second over 61 frames of 1/60 s gives ang = 10.167.
            Assert.Equal(61 * 10f / 60f, roll.ang, 3);
            Vector3 cam = roll.transform.position;
            // The camera orbits at radius 2 about x 2.09, z -0.87, at height 0.15.
            Assert.Equal(2.09f + 2f * Mathf.Cos(roll.ang * Mathf.PI / 180f), cam.x, 3);
            Assert.Equal(-0.87f + 2f * Mathf.Sin(roll.ang * Mathf.PI / 180f), cam.z, 3);
            Assert.Equal(0.15f, cam.y, 3);
            // The ray from 0.4 above the centre through it meets the platform's top, y = 0.
            Vector3 cube = GameObject.Find("Cube").transform.position;
            Assert.Equal(0f, cube.y, 3);
            // From y 0.15 the ray drops 0.4 over its run to the centre, so it reaches y 0 at
            // 0.15/0.4 = 0.375 of that run.
            Assert.Equal(cam.x + (2.09f - cam.x) * 0.15f / 0.4f, cube.x, 2);
            // A drag an eighth of the screen up lifts the centre by 0.125: the ray meets the top further on.
            game.Run("drag 300 0 300 142 1");
            Assert.Equal(-0.125f, roll.centerVec.y, 3);
            cam = roll.transform.position;
            cube = GameObject.Find("Cube").transform.position;
            Assert.Equal(0f, cube.y, 3);
            // The ray now reaches y 0 at 0.275/0.4 = 0.6875 of its run.
            Assert.Equal(cam.x + (2.09f - cam.x) * 0.275f / 0.4f, cube.x, 2);
        }
    }
}
