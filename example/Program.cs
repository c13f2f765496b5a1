// The start: builds the scene that the engine would load, then plays the host's part from the
// commands typed one a line on standard input (see the README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

GameScene.Build();
// The engine runs its first frame at once: the wait for the first command is no time away.
Host.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1].Trim() : "";
    try
    {
        switch (words[0])
        {
            case "": break;
            case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap": Host.Tap(); break;
            case "key" when arg == "space": Host.KeyUp(KeyCode.Space); break;
            case "click": Console.WriteLine(GameScene.Click(arg)); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "ads" when arg == "on" || arg == "off": AndroidActivity.adsReady = arg == "on"; break;
            case "show": Show(); break;
            case "quit": Host.Quit(); return;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }
    catch (FormatException) { Console.WriteLine("not a number: " + arg); }
}
Host.Quit();

// The screen as lines: texts, buttons, sliders, images not full or off, the scroll position and
// the fruits on the field.
static void Show()
{
    Console.WriteLine("-- screen --");
    foreach (var g in Host.objects.Where(g => g.activeInHierarchy).ToList())
    {
        string path = GameScene.Path(g.transform);
        string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
        if (text != null) Console.WriteLine($"{path}: {text}");
        if (g.GetComponent<Button>() is Button button) Console.WriteLine($"{path} [button{(button.interactable ? "" : ", off")}]");
        if (g.GetComponent<Slider>() is Slider slider) Console.WriteLine($"{path} [slider {slider.value:0.00}]");
        if (g.GetComponent<Image>() is Image image && image.fillAmount < 1) Console.WriteLine($"{path} [fill {image.fillAmount:0.00}]");
        if (g.GetComponent<Image>() is Image unlit && !unlit.enabled) Console.WriteLine($"{path} [image off]");
        if (g.GetComponent<ScrollRect>() is ScrollRect scroll) Console.WriteLine($"{path} [scrolled to {scroll.normalizedPosition}]");
        if (g.GetComponent<Item>() is Item item) Console.WriteLine($"{item.type} at {g.transform.position}");
    }
}
