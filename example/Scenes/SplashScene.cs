/*
 * Builds the splash scene under an inactive canvas, activated only after every component is set
 * up. The logo carries an image, a state machine, its sound and the GameLogo controller. The
 * states run idle, intro, looping loading, outro and looping finished. Two named transitions move
 * idle to intro and loading to outro, and the others follow without one. A full-size fade image
 * belongs to a ScreenFader on the canvas, which holds the logo, its state machine and sound. The
 * fader is set to start with sound and load the "login" scene at start. A status line reports the
 * logo's current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The splash screen: the game logo, whose controller plays an intro, loops its loading part until told to finish,
    /// then plays its finishing part and rests; and the screen fader that loads the login scene meanwhile.
    /// </summary>
    public static class SplashScene
    {
        [Scene("splash")]
        public static void Build()
        {
            var canvasGo = new GameObject("Canvas", typeof(RectTransform));
            // Kept inactive until the end, so the fader and logo wake with all their references
            // assigned.
            canvasGo.SetActive(false);
            canvasGo.AddComponent<Canvas>();

            RectTransform logoRect = SceneParts.Rect("Logo", canvasGo.transform, Vector2.zero, new Vector2(400f, 400f));
            logoRect.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Splash/Logo");
            var animator = logoRect.gameObject.AddComponent<Animator>();
            animator.DefineState("idle");
            animator.DefineState("intro", 1f);
            animator.DefineState("loading", 1f, loop: true);
            animator.DefineState("outro", 1f);
            animator.DefineState("finished", 1f, loop: true);
            // "start_loading" moves idle to intro. Intro then passes to the looping loading state
            // with no named transition.
            animator.DefineTransition("idle", "intro", "start_loading");
            animator.DefineTransition("intro", "loading");
            // Loading loops until "finish_loading" sends it to outro, which passes on to finished.
            animator.DefineTransition("loading", "outro", "finish_loading");
            animator.DefineTransition("outro", "finished");
            var sound = logoRect.gameObject.AddComponent<AudioSource>();
            sound.clip = Resources.Load<AudioClip>("Splash/LogoSound");
            var logo = logoRect.gameObject.AddComponent<GameLogo>();
            logo.logoSound = sound;

            // 1280 by 720, centred like the logo; its Image is the fader's fade screen.
            RectTransform fadeRect = SceneParts.Rect("Fade", canvasGo.transform, Vector2.zero, new Vector2(1280f, 720f));
            var fader = canvasGo.AddComponent<ScreenFader>();
            fader.fadeScreen = fadeRect.gameObject.AddComponent<Image>();
            fader.gameLogo = logo;
            fader.gameLogoAnimator = animator;
            fader.logoAudioSource = sound;
            fader.startWithSound = true;
            fader.loadSceneAtStart = true;
            fader.sceneToLoad = "login";

            Host.ShowExtra = () =>
            {
                // Checks the names in order and returns the first one matching layer 0's current
                // state, adding the sound note if the sound is playing.
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                foreach (string name in new[] { "idle", "intro", "loading", "outro", "finished" })
                    if (state.IsName(name))
                        return "Logo animation: " + name + (sound.isPlaying ? ", sound playing" : "");
                // Reached only when none of the five names matches.
                return "Logo animation: none";
            };

            canvasGo.SetActive(true);
        }
    }
}
