using UnityEngine;

/// <summary>
/// The Game scene's start, as PatchMain and MenuMain are for theirs. The managers first made in the
/// Menu (GamePlayManager.InGame) built their pooled objects there, and those died with the Menu scene,
/// so they load again here; then the character, the UI and the placement are set up.
/// </summary>
public class GameMain : MonoBehaviour
{
    // World units of one drag step: 15 px of drag make 1 weight, and the arc's control points sit at
    // 1, 2 and 5 weights. The scene is in centimetres (the rim stands about 300 up, the ball's radius
    // is 15, a wind moves the landing 100-300), so 60 lets the longest drag (200 px, 13.3 weights)
    // reach 800 ahead and raise the arc 800 over the hand: enough to drop the ball through the rim
    // from the shooting band, while a wind still shifts it by a good part of the shot.
    public static float weight = 60f;

    void Start()
    {
        if (Talmeria.Up.Singleton<BackgroundManager>.CheckInstance())
            Talmeria.Up.Singleton<BackgroundManager>.Instance.Load();
        else
            Talmeria.Up.Singleton<BackgroundManager>.Create();

        if (Talmeria.Up.Singleton<BallManager>.CheckInstance())
            Talmeria.Up.Singleton<BallManager>.Instance.Load();
        else
            Talmeria.Up.Singleton<BallManager>.Create();

        if (Talmeria.Up.Singleton<CoinManager>.CheckInstance())
            Talmeria.Up.Singleton<CoinManager>.Instance.Load();
        else
            Talmeria.Up.Singleton<CoinManager>.Create();

        Talmeria.Up.Singleton<GameUIManager>.Instance.Load();

        Talmeria.Up.Singleton<ChaManager>.Instance.SetRandValue();
        Talmeria.Up.Singleton<ChaManager>.Instance.CreateSkillCharacter();
        Talmeria.Up.Singleton<ChaManager>.Instance.DribbleMotion();

        // DataManager.SetMode placed these against the Menu's objects during InGame.
        Talmeria.Up.Singleton<ChaManager>.Instance.SetRandPos();
        Talmeria.Up.Singleton<BackgroundManager>.Instance.BallStandRandomMove();
    }
}
