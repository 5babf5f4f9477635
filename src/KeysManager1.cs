/*
 * Regenerates keys at one per 600 seconds, up to five. A PlayerPrefs entry holds the time the next
 * key is due as a tick string. The Timer coroutine polls it about once per real second, grants
 * keys whose time has passed, shows the countdown and refreshes the KeysManager display until five
 * keys are held. TakeKey spends a key, sets the due time and schedules an Android notification.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class KeysManager1 : MonoBehaviour
{
    /// <summary>
    /// Ticks exceed the int range PlayerPrefs can store, so the due time is kept as a string.
    /// </summary>
    private const string _KEY_COUNTER = "StartCounting";
    private const int _MAXIMUM_COUNTER_KEYS = 5;
    public Text keyCounter;
    DateTime dt;
    TimeSpan ts;
    long TimeLefTicks;
    long TimeOnClosing;
    int keysAdd;
    float timeToGiveKey = 600;
    float TotalGiveKeys = 1;
    float startTime;
    float delayTime;
    long counterTime;
    long timeDifference;
    TimeSpan elapsedTime;
    int keyToAdd;

    // Use this for initialization
    void Start()
    {
        StartTimer();



    }

    private void StartTimer()
    {

        StartCoroutine(Timer());
    }

    private IEnumerator Timer()
    {
        startTime = Time.realtimeSinceStartup;

        delayTime = 1f;

        counterTime = long.Parse(PlayerPrefs.GetString(_KEY_COUNTER, "0"));

        while (GlobalData.Instance.remainingKeys < _MAXIMUM_COUNTER_KEYS)
        {
            // With no saved entry the parsed value is 0, so the whole gap since year one counts
            // and the cap below fills the keys straight to five.
            counterTime = long.Parse(PlayerPrefs.GetString(_KEY_COUNTER, "0"));

            if (DateTime.Now.Ticks > counterTime)
            {


                timeDifference = DateTime.Now.Ticks - counterTime;
               
          
                elapsedTime = new TimeSpan(timeDifference);
                TotalGiveKeys =(float) elapsedTime.TotalSeconds / timeToGiveKey;
                // Rounding up grants a key as soon as the due time passes: 1500 seconds past it
                // gives 2.5, so 3 keys.
                keyToAdd = Mathf.CeilToInt(TotalGiveKeys);

                // Caps the grant at the free slots, e.g. 3 keys held and 4 earned gives 2.
                keyToAdd = keyToAdd > _MAXIMUM_COUNTER_KEYS - GlobalData.Instance.remainingKeys ? _MAXIMUM_COUNTER_KEYS - GlobalData.Instance.remainingKeys : keyToAdd;

                if (keyToAdd >= 1)
                {
                    Debug.Log(keyToAdd);
                    GlobalData.Instance.remainingKeys += keyToAdd;
                    Debug.Log(GlobalData.Instance.remainingKeys);
                    PlayerPrefs.SetString(_KEY_COUNTER, DateTime.Now.AddSeconds(timeToGiveKey).Ticks.ToString());
                }


            }
            // realtimeSinceStartup keeps this pacing going while timeScale is 0; the first pass
            // does not wait.
            while (Time.realtimeSinceStartup < startTime)
            {
                yield return null;
            }
            startTime = Time.realtimeSinceStartup + delayTime;

            // counterTime was read before any grant in this pass, so after a grant the countdown
            // appears from the next pass.
            if (DateTime.Now.Ticks < counterTime && GlobalData.Instance.remainingKeys < _MAXIMUM_COUNTER_KEYS && keyCounter != null)
            {
                if (!keyCounter.gameObject.activeInHierarchy)
                {
                    keyCounter.gameObject.SetActive(true);
                }
                long countDownTimeDifference = counterTime - DateTime.Now.Ticks;

                GetComponent<KeysManager>().AddKeys();
                TimeSpan tss = new TimeSpan(countDownTimeDifference);
                tss = TimeSpan.FromSeconds((int)tss.TotalSeconds);
                // Truncating to whole seconds makes ToString give hh:mm:ss, and dropping the first
                // three characters leaves mm:ss, e.g. 00:09:05 becomes 09:05.
                keyCounter.text = tss.ToString().Remove(0, 3);
            }
            yield return null;
        }


        // At five keys the due time is cleared, the countdown is hidden and the loop ends.
        PlayerPrefs.DeleteKey(_KEY_COUNTER);
        keyCounter.gameObject.SetActive(false);
        GetComponent<KeysManager>().AddKeys();
    }

    private void GiveKey(int i)
    {
        GlobalData.Instance.remainingKeys += i;
    }



    public void TakeKey() // take away key when player enter new level
    {
        if (GlobalData.Instance.remainingKeys > 0)
        {
            GlobalData.Instance.remainingKeys--;
            long savedCounterTime = long.Parse(PlayerPrefs.GetString(_KEY_COUNTER, "0"));
            // A pending due time under 600 seconds away is kept, so a countdown in progress
            // continues; otherwise the next key is due 600 seconds from now.
            if (savedCounterTime > System.DateTime.Now.Ticks)
            {
                if (System.DateTime.Now.AddSeconds(timeToGiveKey).Ticks > savedCounterTime)
                {

                    PlayerPrefs.SetString(_KEY_COUNTER, savedCounterTime.ToString());
                }
                else
                {

                    PlayerPrefs.SetString(_KEY_COUNTER, System.DateTime.Now.AddSeconds(timeToGiveKey).Ticks.ToString());
                }
            }
            else
            {
                PlayerPrefs.SetString(_KEY_COUNTER, DateTime.Now.AddSeconds(timeToGiveKey).Ticks.ToString());
            }

            if (!keyCounter.gameObject.activeInHierarchy)
            {
                keyCounter.gameObject.SetActive(true);
            }
           


            if (GlobalData.Instance.remainingKeys < _MAXIMUM_COUNTER_KEYS) {
                float numberOfKeysLeft = _MAXIMUM_COUNTER_KEYS - GlobalData.Instance.remainingKeys;

                // The delay covers every missing key, e.g. 2 keys held gives 3 times 600 = 1800;
                // the previous notification is cancelled by its saved id first.
                float noOfSeconds = numberOfKeysLeft * timeToGiveKey;
                if (PlayerPrefs.HasKey("notfid")) {
                    Prime31.EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("notfid"));
                }


                String Title = " هجولة الخطر ";
                String text = " لديك خمس مفاتيح جديدة ، العب الان ";
                int id = Prime31.EtceteraAndroid.scheduleNotification((long)(noOfSeconds), Title, text, text, string.Empty, -1);

                PlayerPrefs.SetInt("notfid", id);



                GetComponent<KeysManager>().AddKeys();

                Debug.Log(GlobalData.Instance.remainingKeys + noOfSeconds);
            }
        }
    }

    public void ReplenishKeys()
    {

        RepalishKeys();

    }

    /// <summary>
    /// Raises the keys to five only when they are below five, and leaves the saved due time as it
    /// is.
    /// </summary>
    private void RepalishKeys() // replenish all keys in sequnnce 
    {
        if (GlobalData.Instance.remainingKeys < _MAXIMUM_COUNTER_KEYS)
        {
            GlobalData.Instance.remainingKeys = _MAXIMUM_COUNTER_KEYS;
        }
    }
}
