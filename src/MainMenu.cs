/*
 * Runs the main menu: applies the stored post-processing toggles to the volume on start and
 * handles the play and quit buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class MainMenu : MonoBehaviour
{
    public PostProcessVolume ppv;
    Vignette vignette;
    ChromaticAberration chromaticAberration;
    Bloom bloom;


    void Start()
    {
        Time.timeScale = 1f;
        ppv.profile.TryGetSettings<Vignette>(out vignette);
        ppv.profile.TryGetSettings<ChromaticAberration>(out chromaticAberration);
        ppv.profile.TryGetSettings<Bloom>(out bloom);
        vignette.active = GlobalSettings.vig;
        chromaticAberration.active = GlobalSettings.chrom;
        bloom.active = GlobalSettings.bloom;
    }

    public void OnButtonClick()
    {
        // The score reset after this call still runs, because LoadScene completes later in the
        // frame, not at the call.
        SceneManager.LoadScene(1);
        Bullet.score = 0;
    }

    public void OnButtonClick2()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
