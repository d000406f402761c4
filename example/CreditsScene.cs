// Scene content of 09_Credits, built as its scene file would: the four characters with their
// Spine placeholders, the four marks they run between, the label panel with its two tweens and the
// Next and Back buttons.
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

    /// <summary>
    /// Builds the credits scene under one root: four ground marks the characters move between, the
    /// boss, the prank guy, the staff guy and the big guy with their Spine skeletons, a label panel
    /// with two text fields and two tweens, and the Next and Back buttons. Each part is stored in a
    /// CreditsView field, and the buttons call its OnNext and OnBack. The root is only switched on
    /// at the end, after every reference is set.
    /// </summary>
    private const float CREDITS_GROUND = -2f;
    /// <summary>
    /// The panel starts 3 units lower than where LabelIntro moves it, at -7 instead of -4.
    /// </summary>
    private const float LABEL_HIDDEN_Y = -7f;
    private const float LABEL_SHOWN_Y = -4f;

    private static void BuildCredits() {
        Framework();
        MainCamera(null, 5f);
        GameObject root = Inactive("Credits");
        CreditsView view = root.With<CreditsView>();

        // Off screen on both sides (the camera shows about 9 units each way), the middle and a
        // mark between the left edge and the middle.
        view.leftPosition = CreditsMark("LeftPosition", root, -12f);
        view.rightPosition = CreditsMark("RightPosition", root, 12f);
        view.centerPosition = CreditsMark("CenterPosition", root, 0f);
        view.halfLeftPosition = CreditsMark("HalfLeftPosition", root, -6f);

        GameObject bossObject = Obj("Boss", root);
        view.boss = bossObject.With<BossCharacterController>(boss => {
            // The container starts at x 12, the same spot as RightPosition, so the boss begins off
            // screen on the right at ground height.
            boss.characterContainer = Obj("BossContainer", bossObject, 12f, CREDITS_GROUND);
            boss.skeletonAnimation = CreditsSpine("BossSpine", boss.characterContainer, "boss", 0f);
            boss.spineCharacterController = boss.skeletonAnimation.gameObject.With<CharacterSpineController>(
                spine => spine.skeletonAnimation = boss.skeletonAnimation);
        });

        GameObject prankObject = Obj("PrankGuy", root);
        view.prankGuy = prankObject.With<PrankGuyCharacterController>(
            prank => prank.skeletonAnimation = CreditsSpine("PrankGuySpine", prankObject, "prankguy", CREDITS_GROUND));

        GameObject staffObject = Obj("StaffGuy", root);
        view.staffGuy = staffObject.With<CharacterSpineController>(
            staff => staff.skeletonAnimation = CreditsSpine("StaffGuySpine", staffObject, "staff", CREDITS_GROUND));

        GameObject bigObject = Obj("BigGuy", root);
        view.bigGuy = bigObject.With<CharacterSpineController>(
            big => big.skeletonAnimation = CreditsSpine("BigGuySpine", bigObject, "bigguy", CREDITS_GROUND));

        // The label panel waits below the screen; LabelIntro raises it, LabelOutro lowers it.
        view.panel = Obj("LabelPanel", root, 0f, LABEL_HIDDEN_Y);
        // The name sits 0.5 above the panel's centre and the position 0.5 below it, so the two
        // lines are 1 unit apart.
        view.memberName = Obj("MemberName", view.panel, 0f, 0.5f).With<Text>();
        view.memberPosition = Obj("MemberPosition", view.panel, 0f, -0.5f).With<Text>();
        // Both tweens are components on the same panel and are told apart by their id. Each lasts
        // 0.5 seconds: the intro eases out and the outro eases in.
        LabelTween(view.panel, "LabelIntro", LABEL_SHOWN_Y, Ease.OutCubic);
        LabelTween(view.panel, "LabelOutro", LABEL_HIDDEN_Y, Ease.InCubic);

        CreditsButton("Next", root, "credits_next", view.OnNext);
        CreditsButton("Back", root, "credits_back", view.OnBack);
        root.SetActive(true);
    }

    private static CharacterMovementPosition CreditsMark(string name, GameObject parent, float x) {
        return Obj(name, parent, x, CREDITS_GROUND).With<CharacterMovementPosition>();
    }

    /// <summary>
    /// The skeleton sits at x 0 inside its parent. Only y is passed in, so callers choose between
    /// the ground line and the parent's own height.
    /// </summary>
    private static SkeletonAnimation CreditsSpine(string name, GameObject parent, string skeleton, float y) {
        return Obj(name, parent, 0f, y).With<SkeletonAnimation>(spine => spine.skeletonDataAsset = Skeleton(skeleton));
    }

    private static void LabelTween(GameObject panel, string id, float y, Ease ease) {
        panel.With<DOTweenAnimation>(tween => {
            tween.id = id;
            tween.endValueV3 = new Vector3(0f, y, 0f);
            tween.duration = 0.5f;
            tween.easeType = ease;
            // With autoPlay off, neither tween runs until it is played by its id.
            tween.autoPlay = false;
        });
    }

    private static void CreditsButton(string name, GameObject parent, string textId, UnityEngine.Events.UnityAction onClick) {
        // The label's Text starts empty; the TextIDHelper on the same object holds the text id.
        GameObject label = Obj("Label", NewButton(name, parent, onClick).gameObject);
        label.With<Text>();
        label.With<TextIDHelper>(helper => helper.textID = textId);
    }
}
