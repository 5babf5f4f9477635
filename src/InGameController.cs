/*
 * Runs one level: it spawns the chosen car at the Start marker, aims the follow camera at it and
 * counts a bomb timer down each second until the explosion object activates. Trigger scripts call
 * GameFinished or PlayerLost, which show a popup and freeze time, and freezing also halts the
 * countdown.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.Effects;
using ArabicSupport;
using ZKWCryptoPlayerPrefs;
using System.Security.Cryptography;

public class InGameController : MonoBehaviour
{
    public int UnlocksLevel;
    public GameObject[] Cars;
    public GameObject Player;
    public Sprite playsprite, pauseSprite;
    public Image playpauseImage;
    GameObject cam;
    Transform startPoint;
    GameObject winpopUp;
    GameObject losepopUp;
    public float Timer;
    public Text TimerCountdown;
    GameObject explosion;

    // Use this for initialization
    void Start()
    {
        startPoint = GameObject.Find("Start").GetComponent<Transform>();
        // LoadDetails.carToLoad indexes Cars, so it must lie between 0 and Cars.Length - 1.
        Player = Instantiate(Cars[LoadDetails.carToLoad]);
        Player.tag = "Player";
        playpauseImage = GameObject.Find("Left (1)").GetComponent<Image>();

        explosion = GameObject.Find("Explosion");

        explosion.SetActive(false);

        explosion.GetComponent<ExplosionPhysicsForce>().explosionForce = 50000;
        explosion.GetComponent<ParticleSystemMultiplier>().multiplier = 1;
        // Children and grandchildren are tagged too, since the triggers compare the tag of
        // whichever collider touches them, which may be a child.
        foreach (Transform tr in Player.transform)
        {
            tr.gameObject.tag = "Player";
            foreach (Transform tr1 in tr)
            {
                tr1.gameObject.tag = "Player";
            }
        }
        // Each popup is found before it is deactivated, because GameObject.Find skips inactive
        // objects and could not locate it later.
        losepopUp = GameObject.Find("PopupLose");
        losepopUp.SetActive(false);
        winpopUp = GameObject.Find("Popup");
        winpopUp.SetActive(false);
        Player.transform.localPosition = startPoint.localPosition;
        Player.transform.localRotation = startPoint.localRotation;
        cam = GameObject.Find("Camera");
        cam.GetComponent<SmoothFollow>().target = Player.transform;

          StartCoroutine(BombTimer());
    }

    public void GameFinished()
    {
        GlobalData.Instance.SetUnlockedLevel(UnlocksLevel);
        GlobalData.Instance.currentSelectedLevel++;
        Debug.Log(GlobalData.Instance.currentSelectedLevel);
        
        
        winpopUp.SetActive(true);

        // Invoke runs on scaled time, so at 0.1 the half-second delay lasts about five real
        // seconds of slow motion before StopTime freezes the game.
        Time.timeScale = 0.1f;

        Invoke("StopTime", 0.5f);
    }

    public void PlayerLost()
    {
        losepopUp.SetActive(true);
        StopTime();
    }

    public void StopTime()
    {
        StopAllCoroutines();
        Time.timeScale = 0;
    }

    public void BackToMenu()
    {
         LoadDetails.levelToLoad = "Menu";
        SceneManager.LoadScene("Loading");
    }

    public void PausePlay()
    {
        // Only an exact timeScale of 1 counts as running, so pressing from 0 or from the 0.1 slow
        // motion resumes at full speed.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            playpauseImage.sprite = playsprite;
        }
        else
        {
            Time.timeScale = 1;
            playpauseImage.sprite = pauseSprite;
        }
    }
    
    public IEnumerator BombTimer() {
        while(Timer > 0) {
            Timer--;
            // Timer is decremented before display, e.g. 125 becomes 124 and shows 2:04;
            // WaitForSeconds uses scaled time, so the countdown halts while paused.
            TimerCountdown.text = ((int)(Timer / 60)).ToString() + ":" + ((Timer) % 60).ToString("00");
            yield return new WaitForSeconds(1);
        }
        TimerCountdown.text = ("0:00");
        explosion.SetActive(true);
    }
}
