// The host's part: stands in for the StoreFront and UI scene files and for the prefabs that they
// use. It creates in code the objects that the scripts look up and sets the fields that the
// Inspector would set. Sprites are blank placeholders named for what they show; no game rule
// lives here.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The prefabs are made before any scene is built, so they belong to no scene.
    /// </summary>
    public static void Register()
    {
        var prefabs = new Prefabs();
        EngineHost.RegisterScene("StoreFront", () => BuildStoreFront(prefabs));
        EngineHost.RegisterScene("UI", BuildUI);
    }

    class Prefabs
    {
        public readonly BasicBear bear = Bear();
        public readonly BearRecipe card = Card();
        public readonly GameObject dustKick = Fading("DustKick", "dust", 0.5f);
        public readonly GameObject dashGhost = Fading("DashGhost", "mia_ghost", 0.5f);
        public readonly Resource[] items =
        {
            Item("Red hat", "hat", ResourceTypes.Hat, ResourceColor.Red),
            Item("Blue hat", "hat", ResourceTypes.Hat, ResourceColor.Blue),
            Item("Bow", "bow", ResourceTypes.Accessories, ResourceColor.Magenta),
            Item("Shirt", "shirt", ResourceTypes.Shirt, ResourceColor.Green),
            Item("Shoes", "shoes", ResourceTypes.Shoes, ResourceColor.Cyan),
        };
    }

    static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static SpriteRenderer Show(GameObject go, string sprite)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        return renderer;
    }

    static Image ShowUI(GameObject go, string sprite)
    {
        var image = go.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Fading(string name, string sprite, float seconds)
    {
        var go = New(name);
        var kill = go.AddComponent<KillAfter>();
        kill.Seconds = seconds;
        kill.fadeRenderer = Show(go, sprite);
        return go;
    }

    static FeedbackObject Feedback(string name, string sprite)
    {
        var go = Fading(name, sprite, 1f);
        go.AddComponent<Rigidbody2D>();
        return go.AddComponent<FeedbackObject>();
    }

    static BasicBear Bear()
    {
        var go = New("Bear");
        var bear = go.AddComponent<BasicBear>();
        bear.bearRenderer = Show(go, null);
        bear.shadowRenderer = Show(New("Shadow", go.transform, 0, -0.8f), "shadow");
        bear.BearSpriteMatrix = new Sprite[18];
        for (var i = 0; i < 18; i++)
        {
            bear.BearSpriteMatrix[i] = new Sprite($"bear_color{i / 3}_pose{i % 3}");
        }
        New("CardPoint", go.transform, 0, 1.3f).AddComponent<SpawnPoint>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 1.5f);
        bear.PoofTemplate = Fading("Poof", "poof", 0.5f);
        bear.GoodFeedback = Feedback("GoodFeedback", "heart");
        bear.BadFeedback = Feedback("BadFeedback", "cross");
        return bear;
    }

    static BearRecipe Card()
    {
        var go = New("OrderCard", null, 0, 0, typeof(RectTransform));
        ShowUI(go, "card");
        var card = go.AddComponent<BearRecipe>();
        card.RequiredSpriteRenderers = new Image[3];
        for (var i = 0; i < 3; i++)
        {
            card.RequiredSpriteRenderers[i] = ShowUI(New($"Slot{i + 1}", go.transform, -0.4f + 0.4f * i, 0, typeof(RectTransform)), "blank");
        }
        return card;
    }

    static Resource Item(string name, string sprite, ResourceTypes type, ResourceColor color)
    {
        var go = New(name);
        var item = go.AddComponent<Resource>();
        item.ResourceName = sprite;
        item.ResourceType = type;
        item.colorType = color;
        item.Sprite = Show(go, sprite).sprite;
        item.SpriteVariants = new[] { new Sprite(sprite + "_small"), new Sprite(sprite + "_medium"), new Sprite(sprite + "_large") };
        Box(go, 0.5f, 0.5f, true);
        return item;
    }

    static void BuildStoreFront(Prefabs prefabs)
    {
        var belt = New("Belt", null, 0, 2);
        var station = belt.AddComponent<AssemblyStation>();
        station.bearTemplate = prefabs.bear;
        New("BeltStart", belt.transform, 7, 0).AddComponent<SpawnPoint>();
        var surface = New("BeltSurface", belt.transform);
        surface.transform.localScale = new Vector3(14, 1, 1);
        surface.AddComponent<UvScroll>().ScrollTarget = surface.AddComponent<MeshRenderer>();
        var spawn = New("SpawnTrigger", belt.transform, 3.5f, 0);
        spawn.AddComponent<BearSpawnTrigger>().assemblyStation = station;
        Box(spawn, 0.2f, 1, true);
        var unspawn = New("BeltEnd", belt.transform, -7, 0);
        unspawn.AddComponent<BearUnspawnTrigger>().assemblyStation = station;
        Box(unspawn, 0.2f, 1, true);

        station.recipeBoard = New("RecipeBoard").AddComponent<RecipeBoard>();
        station.recipeBoard.bearRecipe = prefabs.card;

        var machine = New("FluffMachine", null, -5, -2);
        Show(machine, "fluff_machine");
        station.fluffMachine = machine.AddComponent<FluffMachine>();
        station.fluffMachine.LidRenderer = Show(New("Lid", machine.transform, 0, 0.8f), "lid");
        var fluff = New("Fluff", machine.transform, 0, 1).AddComponent<ParticleSystem>();
        var main = fluff.main;
        main.startSpeed = 0.5f;
        main.startLifetime = 1f;
        main.startSize = 0.5f;
        var emission = fluff.emission;
        emission.rateOverTime = 5f;
        fluff.Play();
        station.fluffMachine.FluffSystem = fluff;
        var clock = New("Clock", machine.transform, 0, -1.2f, typeof(RectTransform)).AddComponent<CountDownTimer>();
        clock.defaultTimerDuration = 90;
        clock.slider = New("ClockSlider", clock.transform, 0, 0, typeof(RectTransform)).AddComponent<Slider>();
        clock.sliderFill = ShowUI(New("ClockFill", clock.slider.transform, 0, 0, typeof(RectTransform)), "clock_fill");
        clock.sliderTint = new Gradient();
        clock.sliderTint.colorKeys = new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(1, 1, 0), 0.5f), new GradientColorKey(new Color(0, 1, 0), 1) };
        clock.textToUpdate = New("ClockText", clock.transform, 0, -0.4f, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        station.fluffMachine.ExplosionTimer = clock;

        station.deliveryStation = New("DeliveryStation", null, 5, -4).AddComponent<DeliveryStation>();
        for (var i = 0; i < 6; i++)
        {
            var name = i < 3 ? $"DeliveryPoint{i + 1}" : $"SpacePoint{i - 2}";
            New(name, station.deliveryStation.transform, (i % 3) * 1.2f, i < 3 ? 0 : 9).AddComponent<SpawnPoint>();
        }

        for (var i = 0; i < prefabs.items.Length; i++)
        {
            var stand = New(prefabs.items[i].name + " stand", null, -4 + 2 * i, -1);
            var source = stand.AddComponent<ResourceSource>();
            source.Template = prefabs.items[i];
            source.standRenderer = Show(stand, "stand");
            source.previewRenderer = Show(New("Preview", stand.transform), null);
            var highlight = New("Highlight", stand.transform);
            source.highlightRenderer = Show(highlight, "stand_highlight");
            highlight.SetActive(false);
            Box(stand, 1.2f, 1.2f, true);
        }

        var mia = New("Mia", null, 0, -3);
        var player = mia.AddComponent<PlayerController>();
        player.speedMultiplier = 3;
        Show(mia, "mia");
        mia.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(mia, 0.8f, 0.8f, false);
        mia.AddComponent<Animator>();
        player.MiasDashGhostTemplate = prefabs.dashGhost;
        player.dustKickTemplate = prefabs.dustKick;
        var confetti = New("Confetti", mia.transform, 0, 1);
        player.ConfettiSystem = confetti.AddComponent<ParticleSystem>();
        var burst = player.ConfettiSystem.emission;
        burst.rateOverTime = 50f;
        confetti.SetActive(false);
    }

    static GameObject Panel(string name)
    {
        var go = New(name, null, 0, 0, typeof(RectTransform));
        ShowUI(go, name);
        go.SetActive(false);
        return go;
    }

    static void BuildUI()
    {
        var menu = New("Menu").AddComponent<UserInterfaceFunctions>();
        menu.EscapePanel = Panel("EscapePanel").GetComponent<Image>();
        menu.CreditsPanel = Panel("CreditsPanel").GetComponent<Image>();
        New("Intro").AddComponent<ShowIntroScreen>().PanelToShow = Panel("IntroPanel").GetComponent<Image>();

        var pips = New("DashPips", null, -7, 4).AddComponent<DashUiCounter>();
        pips.on = new Sprite("pip_on");
        pips.off = new Sprite("pip_off");
        pips.images = new Image[3];
        for (var i = 0; i < 3; i++)
        {
            pips.images[i] = ShowUI(New($"Pip{i + 1}", pips.transform, 0.5f * i, 0, typeof(RectTransform)), "pip_on");
        }

        var gauge = New("SpeedGauge", null, 7, 4).AddComponent<SpeedGaugeUI>();
        gauge.needle = ShowUI(New("Needle", gauge.transform, 0, 0, typeof(RectTransform)), "needle");
    }
}
