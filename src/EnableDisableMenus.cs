/*
 * Shows and hides a menu by fading its CanvasGroup alpha over 0.3 s. The object is turned on as
 * the fade-in starts and off when the fade-out ends.
 */
using UnityEngine;

public class EnableDisableMenus : MonoBehaviour
{
    public bool activeByDefault;
    private CanvasGroup group;

    void Start()
    {
        group = GetComponent<CanvasGroup>();

        gameObject.SetActive(activeByDefault);
    }

    public void Enable()
    {
        if (gameObject.activeSelf) return;
        var config = new GoTweenConfig();
        config.floatProp("alpha", 0);
        config.setDelay(0.1f);
        config.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
        config.onIterationStart(x => {
            gameObject.SetActive(true);
        });
        Go.from(group, 0.3f, config);
    }

    public void Disable()
    {
        if (!gameObject.activeSelf) return;

        var config = new GoTweenConfig();
        config.floatProp("alpha", 0);
        config.onComplete(x =>
        {
            gameObject.SetActive(false);
            // Restoring alpha to 1 gives the next Enable, which tweens from 0 to the current
            // alpha, a full fade-in.
            group.alpha = 1;
        });
        Go.to(group, 0.3f, config);
    }
}
