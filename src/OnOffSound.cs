using UnityEngine;

using UnityEngine.UI;

public class OnOffSound : MonoBehaviour

{
    public Button btnOn;
    public AudioSource audioSource;
    /// <summary>
    /// Starts true, so the first click mutes.
    /// </summary>
    private bool isActive = true;
    // Start is called before the first frame update
    void Start()
    {
        btnOn = GetComponent<Button>();
        audioSource = GetComponent<AudioSource>();

        // Muting only sets the volume; the clip keeps playing, so unmuting resumes at its current
        // point rather than from the start.
        btnOn.onClick.AddListener(() => { OnClick(); });
    }

    public void OnClick()
    {
        isActive = !isActive; // inverse la valeur du booléen (true -> false,  false -> true)
        if (isActive)
        {
            PlayAudio();
        }
        else
        {
            StopAudio();
        }
    }
    void PlayAudio()
    {
        audioSource.volume = 1f;
    }

    void StopAudio()
    {
        audioSource.volume = 0f;
    }


}
