// The scenes that Unity would load from its scene files, built object by object with the fields that
// its inspector would set. SceneManager.LoadScene builds them through Engine.BuildScene.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using UnityStandardAssets.Utility;

public static class Scenes
{
    /// <summary>
    /// Called by SceneManager.LoadScene after it ends every object that isn't kept. A name other
    /// than Menu, Level or Loading builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Menu") Menu();
        if (scene == "Level") Level();
        // The loading screen's own script isn't among these files; it shows what it loads next.
        if (scene == "Loading") Console.WriteLine("loading " + LoadDetails.levelToLoad);
    }

    static void Menu()
    {
        GameObject menu = new GameObject("MenuManager");
        menu.AddComponent<AdsManager>();
        MenuNavigation navigation = menu.AddComponent<MenuNavigation>();
        navigation.Cars = new CarInformation[3];
        navigation.LevelLocks = new GameObject[3];
        // Car i gets ID i, and LevelLock i stands for level i, since MenuNavigation checks each
        // LevelLocks entry by its index.
        for (int i = 0; i < 3; i++)
        {
            CarInformation car = navigation.Cars[i] = new GameObject("Car" + i).AddComponent<CarInformation>();
            car.ID = i;
            // Car 0 needs no ads, car 1 needs 2 and car 2 needs 3.
            car.AdsNeededToUnlock = i == 0 ? 0 : i + 1;
            // These are children of the car's object, so GameObject.Find sees them only while that
            // object is active.
            car.SelectionBox = Child("SelectionBox" + i, car.gameObject).AddComponent<Image>();
            car.SelectionButton = Child("SelectionButton" + i, car.gameObject);
            car.LockedText = Child("LockedText" + i, car.gameObject);
            navigation.LevelLocks[i] = new GameObject("LevelLock" + i);
        }
        // Each key manager gets its own Text, named Keys and KeyCounter, the names the tests read.
        menu.AddComponent<KeysManager>().keysText = new GameObject("Keys").AddComponent<Text>();
        menu.AddComponent<KeysManager1>().keyCounter = new GameObject("KeyCounter").AddComponent<Text>();
        // FyberManager keeps itself with DontDestroyOnLoad, so it is built with the first menu only.
        if (GameObject.Find("FyberManager") == null)
        {
            FyberManager fyber = new GameObject("FyberManager").AddComponent<FyberManager>();
            // The tests expect these values in FyberManager's start message; one test blanks
            // androidAppId after LoadScene but before the first frame.
            fyber.androidAppId = "example-app";
            fyber.AndroidSecurityToken = "example-token";
            fyber.enableDebugGUI = true;
        }
        Radio();
        new GameObject("Buttons").AddComponent<ButtonCheck>();
    }

    static void Level()
    {
        InGameController game = new GameObject("GameController").AddComponent<InGameController>();
        // LoadDetails.carToLoad picks one of these prefabs; the tests find the chosen copy as
        // Car0(Clone) or Car1(Clone).
        game.Cars = new[] { Car("Car0"), Car("Car1") };
        game.UnlocksLevel = 1;
        // A 90-second countdown; the tests read 1:29 on the Timer text after the first frame.
        game.Timer = 90;
        game.playsprite = new Sprite { name = "play" };
        game.pauseSprite = new Sprite { name = "pause" };
        game.TimerCountdown = new GameObject("Timer").AddComponent<Text>();
        new GameObject("Start");
        new GameObject("Left (1)").AddComponent<Image>();
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<ExplosionPhysicsForce>();
        explosion.AddComponent<ParticleSystemMultiplier>();
        new GameObject("Popup");
        new GameObject("PopupLose");
        new GameObject("Camera").AddComponent<SmoothFollow>();
        new GameObject("Finish").AddComponent<GameFinish>();
        new GameObject("Killer").AddComponent<KillerTrigger>();
        // Tags lists the tags that set the barrels off. Both explosions start hidden, and the
        // tests expect a Player collider to show them.
        BarrelsExplode barrels = new GameObject("Barrels").AddComponent<BarrelsExplode>();
        barrels.Tags = new[] { "Player" };
        barrels.explosion = new[] { Hidden("BarrelExplosion1"), Hidden("BarrelExplosion2") };
        new GameObject("Fireworks").AddComponent<Fireworks>().explosion = Hidden("FireworksExplosion");
        Radio();
        // An untagged collider that the tests use to check that triggers ignore other objects.
        new GameObject("Cone").AddComponent<Collider>();
    }

    static void Radio()
    {
        PlayMusic music = new GameObject("Radio").AddComponent<PlayMusic>();
        music.radio = music.gameObject.AddComponent<AudioSource>();
        // Clips of 3 and 4 seconds; AudioSource here counts a clip as playing for its length in
        // unscaled time.
        music.Shelat = new[] { new AudioClip { name = "Song1", length = 3 }, new AudioClip { name = "Song2", length = 4 } };
    }

    // A car prefab with a child and a grandchild.
    static GameObject Car(string name)
    {
        GameObject car = new GameObject(name);
        car.AddComponent<Collider>();
        Child("Wheel", Child("Body", car));
        return car;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }
}
