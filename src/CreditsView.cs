/*
 * Runs a looping credits reel: each team entry shows its name and position on a panel and plays a
 * character scene built from DOTween sequences and Spine tracks. Setup must run first, since it
 * skins and hides the characters and fills the team list that pairs each entry with an intro and
 * an outro method. StartAnimations begins at the first entry. Each intro ends by calling its
 * outro, and each outro's last callback advances through OnSequenceComplete, wrapping back to the
 * start. The sequence field holds whichever stage is playing, so OnNext and OnDestroy can kill it.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsView : View {

    /// <summary>
    /// Carries DOTweenAnimation components whose ids LabelIntro and LabelOutro are restarted to
    /// bring the name labels in and out.
    /// </summary>
    public GameObject panel;
    public Text memberName;
    public Text memberPosition;
    
    /// <summary>
    /// The boss, prankGuy and bigGuy each serve one entry, while staffGuy is reskinned and reused
    /// by six entries; this works because entries run one at a time and every outro hides its
    /// character again.
    /// </summary>
    public BossCharacterController boss;
    public PrankGuyCharacterController prankGuy;
    public CharacterSpineController staffGuy;
    public CharacterSpineController bigGuy;

    /// <summary>
    /// Scene markers: characters are placed on their transforms, and their x values feed
    /// AnimationUtils for run direction and tween duration.
    /// </summary>
    public CharacterMovementPosition leftPosition;
    public CharacterMovementPosition rightPosition;
    public CharacterMovementPosition centerPosition;
    public CharacterMovementPosition halfLeftPosition;

    /// <summary>
    /// Every outro and WellatecIntro replace this, so it always points at the stage now playing;
    /// killing it stops that stage and all of its pending callbacks.
    /// </summary>
    Sequence sequence;
    List<Teammember> team;
    /// <summary>
    /// Index into team of the entry on screen, kept within 0 to team.Count - 1 by the wrap in
    /// OnSequenceComplete.
    /// </summary>
    int memberIndex;

    /// <summary>
    /// Kept for the intros, which copy its uniform and helmet into staffGuy's per-entry skins and
    /// pass it to the big character's driver skin.
    /// </summary>
    CharacterSkinData skinData;

    /// <summary>
    /// Set by OnNext and cleared only when the next entry starts, so only the first press per entry
    /// cuts it short.
    /// </summary>
    bool nextClicked = false;

    /// <summary>
    /// Must be called before StartAnimations, because the intros read skinData and team is filled
    /// only here.
    /// </summary>
    public void Setup(CharacterSkinData skinData) {
        this.skinData = skinData;

        boss.SetSkin(skinData);
        // All four characters start hidden; each intro activates its own character and the
        // matching outro deactivates it.
        boss.characterContainer.gameObject.SetActive(false);
        prankGuy.SetSkin(skinData);

        prankGuy.skeletonAnimation.gameObject.SetActive(false);
        staffGuy.skeletonAnimation.gameObject.SetActive(false);
        bigGuy.skeletonAnimation.gameObject.SetActive(false);

        SetupTeam();
    }

    /// <summary>
    /// Builds the nine entries in the order they are shown, each pairing an intro with the outro
    /// that intro hands over to.
    /// </summary>
    void SetupTeam() {
        team = new List<Teammember>();

        team.Add(new Teammember("Ben Carter", "Driver Engineer", AlnevanIntro, AlnevanOutro));
        team.Add(new Teammember("Tom Hale", "Battalion Chief", FrankIntro, FrankOutro));
        team.Add(new Teammember("Lukas Wendt", "Captain", CydezaIntro, CydezaOutro));
        team.Add(new Teammember("Jonas Reiter", "Lieutenant", WellatecIntro, WellatecOutro));
        team.Add(new Teammember("Paul Becker", "Firefighter", ChristianIntro, ChristianOutro));
        team.Add(new Teammember("Nico Faber", "Paramedic", WelvetiaIntro, WelvetiaOutro));
        team.Add(new Teammember("Jan Keller", "Drill Instructor", CalrarelIntro, CalrarelOutro));
        team.Add(new Teammember("Lena Hartig", "Fire Chief", MelvatroIntro, MelvatroOutro));
        team.Add(new Teammember("Mia Sommer", "Ambulance Commander", IxvevelIntro, IxvevelOutro));
    }

    /// <summary>
    /// Restarts from the first entry; it throws if Setup has not filled team.
    /// </summary>
    public void StartAnimations() {
        memberIndex = 0;
        ShowNextAnimation();
    }

    /// <summary>
    /// Killing the live sequence keeps a pending callback from moving characters or advancing the
    /// reel after the view is destroyed.
    /// </summary>
    protected override void OnDestroy() {
        sequence.Kill();
        base.OnDestroy();
    }

    /// <summary>
    /// Intros that only Append must find a fresh sequence here. Those that create their own, like
    /// WellatecIntro, replace it instead.
    /// </summary>
    void ShowNextAnimation() {
        // A new entry is starting, so Next presses are accepted again.
        nextClicked = false;

        Teammember member = team[memberIndex];

        // DOTween sequences start playing on their own, so whatever an intro appends here begins
        // on the next update.
        sequence = DOTween.Sequence();

        memberName.text = member.name;
        memberPosition.text = member.position;

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelIntro");

        // Called last so the intro finds the labels already set and the fresh sequence in place.
        member.introAnimation();
    }

    /// <summary>
    /// Reached from each outro's final callback or after OnNext, and always moves on by exactly one
    /// entry.
    /// </summary>
    void OnSequenceComplete() {
        memberIndex++;
        // With nine entries, index 8 becomes 9 % 9 = 0, so the reel repeats forever.
        memberIndex %= team.Count;

        ShowNextAnimation();
    }

    /// <summary>
    /// Resets the boss, places it on the right marker and runs it to the centre. Then it queues the
    /// two megaphone clips, holds 4.5 s and hands over to CalrarelOutro.
    /// </summary>
    public void CalrarelIntro() {
        boss.ResetState();
        boss.characterContainer.gameObject.SetActive(true);
        boss.characterContainer.transform.position = rightPosition.transform.position;
        boss.spineCharacterController.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(rightPosition.x, centerPosition.x));

        sequence.Append(boss.characterContainer.transform.DOMove(centerPosition.transform.position, AnimationUtils.GetDuration(rightPosition.x, centerPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            // AddAnimation with delay 0 queues each clip behind the current track entry, so pull
            // plays before yell.
            boss.skeletonAnimation.state.AddAnimation(0, "megaphone-pull", false, 0);
            boss.skeletonAnimation.state.AddAnimation(0, "megaphone-yell", false, 0);
        });
        sequence.AppendInterval(4.5f);
        sequence.AppendCallback(()=> {
            CalrarelOutro();
        });
    }

    /// <summary>
    /// The duration is computed from the boss's current x, not the centre marker, so a run-in cut
    /// short by OnNext gives a shorter run-out.
    /// </summary>
    public void CalrarelOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        // SetAnimation replaces whatever megaphone clip is still queued with a looping run.
        boss.skeletonAnimation.state.SetAnimation(0, "run", true);
        sequence.Append(boss.characterContainer.transform.DOMove(leftPosition.transform.position, AnimationUtils.GetDuration(boss.characterContainer.transform.position.x, leftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            Debug.Log("callback");
            // Hidden before advancing so the next entry starts with a clear stage.
            boss.characterContainer.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Queues appear, blink and idle on track 0 before activating the object, then replaces the
    /// fresh sequence with its own 7 s wait before the outro.
    /// </summary>
    public void WellatecIntro() {
        prankGuy.skeletonAnimation.state.SetAnimation(0, "appear", false);
        prankGuy.skeletonAnimation.state.AddAnimation(0, "blink", false, 0);
        prankGuy.skeletonAnimation.state.AddAnimation(0, "idle", false, 0);
        prankGuy.skeletonAnimation.gameObject.SetActive(true);

        sequence = DOTween.Sequence();
        sequence.AppendInterval(7);
        sequence.AppendCallback(()=> {
            WellatecOutro();
        });
    }

    void WellatecOutro() {
        // Clearing the tracks drops any queued blink or idle, and the setup pose removes bone
        // offsets left by them, so disappear starts from a neutral pose.
        prankGuy.skeletonAnimation.state.ClearTracks();
        prankGuy.skeletonAnimation.skeleton.SetToSetupPose();
        prankGuy.skeletonAnimation.state.SetAnimation(0, "disappear", false);

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        sequence = DOTween.Sequence();
        // The 3 s wait is the time given to disappear before the object is hidden and the reel
        // moves on.
        sequence.AppendInterval(3);
        sequence.AppendCallback(()=> {
            prankGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Reskins the shared staffGuy as figure2 with the given uniform and helmet, then runs it from
    /// the left marker to the centre and waves for 3 s.
    /// </summary>
    public void AlnevanIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure2", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = leftPosition.transform.position;
        // The facing comes from the start and end x of the run, here left to centre.
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(centerPosition.transform.position, AnimationUtils.GetDuration(leftPosition.x, centerPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.SetState(CharacterSpineController.State.Wave, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));
        });
        sequence.AppendInterval(3);
        sequence.AppendCallback(()=> {
            AlnevanOutro();
        });
    }

    public void AlnevanOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        // DOMove tweens from wherever the character stands, so after an early Next the run-out
        // begins where the run-in stopped.
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(centerPosition.x, leftPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(leftPosition.transform.position, AnimationUtils.GetDuration(centerPosition.x, leftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Enters from the right in the RunMask state as figure7, and after arriving switches to
    /// ThrowMask for 3.45 s.
    /// </summary>
    public void FrankIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure7", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = rightPosition.transform.position;
        staffGuy.SetState(CharacterSpineController.State.RunMask, AnimationUtils.GetDirection(rightPosition.x, centerPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(centerPosition.transform.position, AnimationUtils.GetDuration(rightPosition.x, centerPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            // The throw's direction comes from the left and half-left markers, not from the path
            // just run.
            staffGuy.SetState(CharacterSpineController.State.ThrowMask, AnimationUtils.GetDirection(leftPosition.x, halfLeftPosition.x)); 
        });
        sequence.AppendInterval(3.45f);
        sequence.AppendCallback(()=> {
            FrankOutro();
        });
    }

    /// <summary>
    /// Exits to the left marker in RunMask, then hides staffGuy and advances.
    /// </summary>
    public void FrankOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        staffGuy.SetState(CharacterSpineController.State.RunMask, AnimationUtils.GetDirection(centerPosition.x, leftPosition.x));
        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(leftPosition.transform.position, AnimationUtils.GetDuration(centerPosition.x, leftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Uses the big character with the driver skin figure-big2, flipped on x, and runs it from the
    /// left marker to half-left.
    /// </summary>
    public void ChristianIntro() {
        bigGuy.skeletonAnimation.gameObject.SetActive(true);
        SpineSkineUtils.SetDriverSkin(bigGuy.skeletonAnimation, skinData, "figure-big2");
        bigGuy.skeletonAnimation.skeleton.flipX = true;
        bigGuy.skeletonAnimation.transform.position = leftPosition.transform.position;
        bigGuy.skeletonAnimation.state.SetAnimation(0, "run", true);

        // GetDuration takes two extra arguments here, 5 and 0.2f, which the outro repeats so both
        // runs are timed alike.
        sequence.Append(bigGuy.skeletonAnimation.transform.DOMove(halfLeftPosition.transform.position, AnimationUtils.GetDuration(leftPosition.x, halfLeftPosition.x, 5,0.2f)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            // The nose-pick loop is queued behind the looping run and holds for the 4 s interval.
            bigGuy.skeletonAnimation.state.AddAnimation(0, "idle-nosepick", true, 0);
        });
        sequence.AppendInterval(4);
        sequence.AppendCallback(()=> {
            ChristianOutro();
        });
    }

    public void ChristianOutro() {
        // The flip is undone before the run back, since the flipped state would otherwise carry
        // into the exit and into the next time this entry plays.
        bigGuy.skeletonAnimation.skeleton.flipX = false;
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        bigGuy.skeletonAnimation.state.SetAnimation(0, "run", true);
        sequence.Append(bigGuy.skeletonAnimation.transform.DOMove(leftPosition.transform.position, AnimationUtils.GetDuration(halfLeftPosition.x, leftPosition.x, 5,0.2f)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            bigGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Reskins staffGuy as figure5, moves it left to centre in Panic, then switches to Shocked for
    /// 3 s.
    /// </summary>
    public void IxvevelIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure5", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = leftPosition.transform.position;
        staffGuy.SetState(CharacterSpineController.State.Panic, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(centerPosition.transform.position, AnimationUtils.GetDuration(leftPosition.x, centerPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.SetState(CharacterSpineController.State.Shocked, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));
        });
        sequence.AppendInterval(3);
        sequence.AppendCallback(()=> {
            IxvevelOutro();
        });
    }

    /// <summary>
    /// Exits toward the right marker, still in Panic, so this entry leaves on the opposite side
    /// from where it entered.
    /// </summary>
    public void IxvevelOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        staffGuy.SetState(CharacterSpineController.State.Panic, AnimationUtils.GetDirection(centerPosition.x, rightPosition.x));
        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(rightPosition.transform.position, AnimationUtils.GetDuration(centerPosition.x, rightPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Same figure2 skin as AlnevanIntro, but the character cheers for 3.1 s at the centre instead
    /// of waving.
    /// </summary>
    public void CydezaIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure2", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = leftPosition.transform.position;
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(centerPosition.transform.position, AnimationUtils.GetDuration(leftPosition.x, centerPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.SetState(CharacterSpineController.State.Cheer, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));
        });
        sequence.AppendInterval(3.1f);
        sequence.AppendCallback(()=> {
            CydezaOutro();
        });
    }

    /// <summary>
    /// Leaves to the right, unlike AlnevanOutro, which returns to the left.
    /// </summary>
    public void CydezaOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(centerPosition.x, rightPosition.x));
        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(rightPosition.transform.position, AnimationUtils.GetDuration(centerPosition.x, rightPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Reskins staffGuy as figure1 and runs it from the right marker to half-left, then plays
    /// Tickle for 3.1 s.
    /// </summary>
    public void WelvetiaIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure1", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = rightPosition.transform.position;
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(rightPosition.x, halfLeftPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(halfLeftPosition.transform.position, AnimationUtils.GetDuration(rightPosition.x, halfLeftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            // The Tickle facing is taken from left to centre, not from the right-to-half-left
            // path.
            staffGuy.SetState(CharacterSpineController.State.Tickle, AnimationUtils.GetDirection(leftPosition.x, centerPosition.x));
        });
        sequence.AppendInterval(3.1f);
        sequence.AppendCallback(()=> {
            WelvetiaOutro();
        });
    }

    /// <summary>
    /// Runs from half-left back to the left marker before hiding staffGuy.
    /// </summary>
    public void WelvetiaOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(halfLeftPosition.x, leftPosition.x));
        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(leftPosition.transform.position, AnimationUtils.GetDuration(halfLeftPosition.x, leftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Reskins staffGuy as figure4, runs left to half-left, then plays Ask for 3.1 s.
    /// </summary>
    public void MelvatroIntro() {
        staffGuy.skeletonAnimation.gameObject.SetActive(true);
        staffGuy.SetSkin(new CharacterSkinData() { character = "figure4", uniform = skinData.uniform, helmet = skinData.helmet });
        staffGuy.skeletonAnimation.gameObject.transform.position = leftPosition.transform.position;
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(leftPosition.x, halfLeftPosition.x));

        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(halfLeftPosition.transform.position, AnimationUtils.GetDuration(leftPosition.x, halfLeftPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.SetState(CharacterSpineController.State.Ask, AnimationUtils.GetDirection(leftPosition.x, halfLeftPosition.x));
        });
        sequence.AppendInterval(3.1f);
        sequence.AppendCallback(()=> {
            MelvatroOutro();
        });
    }

    public void MelvatroOutro() {
        sequence = DOTween.Sequence();

        panel.GetComponent<DOTweenAnimation>().DORestartById("LabelOutro");

        // The exit crosses the whole stage to the right, and its duration is computed from
        // half-left to right.
        staffGuy.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(halfLeftPosition.x, rightPosition.x));
        sequence.Append(staffGuy.skeletonAnimation.gameObject.transform.DOMove(rightPosition.transform.position, AnimationUtils.GetDuration(halfLeftPosition.x, rightPosition.x)).SetEase(Ease.Linear));
        sequence.AppendCallback(()=> {
            staffGuy.skeletonAnimation.gameObject.SetActive(false);
            OnSequenceComplete();
        });
    }

    /// <summary>
    /// Killing the sequence drops the intro's pending hand-off to its outro, and the outro is
    /// called directly instead. The outro then builds its own sequence, which ends in
    /// OnSequenceComplete.
    /// </summary>
    public void OnNext() {
        if(!nextClicked) {
            sequence.Kill();
            team[memberIndex].outroAnimation();
            nextClicked = true;
        }
    }

    public void OnBack() {
        // The settings scene is loaded additively before this scene is unloaded, and unused assets
        // are freed once the unload completes.
        Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
        SceneManager.LoadSceneAsync("08_Settings", LoadSceneMode.Additive);
        AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync("09_Credits");
        unloadOperation.completed += (obj) => { Resources.UnloadUnusedAssets(); };
    }
}

/// <summary>
/// One credits entry: the label texts plus the intro and outro delegates. ShowNextAnimation invokes
/// the intro, and OnNext invokes the outro.
/// </summary>
public class Teammember {
    public string name;
    public string position;

    public System.Action introAnimation;
    public System.Action outroAnimation;

    public Teammember(string name, string position, System.Action introAnimation, System.Action outroAnimation) {
        this.name = name;
        this.position = position;
        this.introAnimation = introAnimation;
        this.outroAnimation = outroAnimation;
    }
}
