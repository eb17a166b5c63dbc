/*
 * Keeps one music object alive across scene loads. check holds the surviving instance, and a newly
 * loaded object with the same name destroys itself. Update destroys the music when
 * VariableHolder.playMusic is false. Menu music is also destroyed once the build index goes above
 * 2, and other music whenever the build index changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayMusic : MonoBehaviour
{
    static public GameObject check = null;
    public bool isMenuMusic;
    int levelIndex;
    int levelIndexLastFrame;
    AudioSource myAudio;

    void Awake()
    {
        // The match is by name, so an object with a different name is kept and replaces check.
        if (check != null && check.name == gameObject.name)
        {
            Destroy(gameObject);
        }
        else
        {
            check = gameObject;

            levelIndex = SceneManager.GetActiveScene().buildIndex;
            levelIndexLastFrame = levelIndex;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        myAudio = GetComponent<AudioSource>();
        myAudio.volume = UserManager.SharedInstance().userSettings.volumeMusic;
        myAudio.Play();
    }

    void Update()
    {
        if (!VariableHolder.playMusic)
        {
            Destroy(gameObject);
        }

        levelIndex = SceneManager.GetActiveScene().buildIndex;

        if (isMenuMusic)
        {
            // On build index 1 the volume is re-read every frame, so a changed setting is heard at
            // once.
            if (levelIndex == 1)
            {
                myAudio.volume = UserManager.SharedInstance().userSettings.volumeMusic;
            }
            if (levelIndex > 2)
            {
                Destroy(gameObject);
            }
        }
        else if (levelIndex != levelIndexLastFrame)
        {
            Destroy(gameObject);
        }

        // Stored so the next frame can detect a scene change.
        levelIndexLastFrame = levelIndex;
    }
}
