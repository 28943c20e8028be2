/*
 * Runs the game as a console program: it loads the planet scene, or the terrain scene when the
 * first argument is "terrain", prints the state, then reads one command per line until input ends
 * or a line reads "quit". Each command becomes a button call, a held key or a number of frames
 * through Scenes, and the state is printed again after every command that parses. Engine.quit
 * gives the loaded behaviours their shutdown callbacks once the loop ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the host's part: loads a scene, reads commands from standard input and prints the screen.
bool planet = args.Length == 0 || args[0] != "terrain";
// planet is read again by print, so it decides both which scene is built and which state is shown.
if (planet)
    Scenes.planet();
else
    Scenes.terrain();
// Scenes runs one frame while loading, so this first print shows the state after Start has run.
print();

string line;
// ReadLine returns null at the end of input, which ends the loop just as "quit" does; spaces
// around quit are trimmed.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // RemoveEmptyEntries lets words be split by several spaces; a blank line gives no words, so
    // words[0] throws IndexOutOfRangeException and the help text is printed.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // The click number is optional and defaults to 0, the key name is matched ignoring case,
        // and wait takes seconds, so "wait 1.5" runs Math.Round(90.0) = 90 frames.
        if (words[0] == "click")
            click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
        else if (words[0] == "key")
            Scenes.hold(Enum.Parse<KeyCode>(words[1], true), int.Parse(words[2]));
        else if (words[0] == "wait")
            Scenes.run((int)Math.Round(double.Parse(words[1]) * 60));
        else
            throw new FormatException();
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        // Only these three exception types are caught; any other exception thrown by a game method
        // ends the program.
        Console.WriteLine("commands: click start | click upgrade N | click bigrocket | click booster | click idle N | click boss N | key A|D|M|W N | wait S | quit");
        // A rejected command throws before any game method is called, so nothing changed and the
        // print is skipped.
        continue;
    }
    print();
}
// The behaviours of the scene still loaded get OnApplicationPause(true) and OnApplicationQuit
// before the process ends.
Engine.quit();

// A button on a hidden panel cannot be clicked.
void click(string button, int number)
{
    // The number picks the upgrade for "upgrade" and is passed on unchanged for "idle" and "boss".
    var ui = UIManager.instance;
    // panel is null for bigrocket, booster and unknown names, so they skip the visibility check;
    // an unknown name then reaches the FormatException and the help text.
    var panel = button switch { "start" => ui.gameStartPanel, "upgrade" => ui.upgradePanel, "idle" => ui.idlePrizePanel, "boss" => ui.bossPrizePanel, _ => null };
    if (panel != null && !panel.activeSelf)
        Console.WriteLine("that button is not showing");
    else if (button == "start")
        ui.gameStartClicked();
    else if (button == "upgrade")
        UpgradeValueManager.instance.upgradeButtonClicked(number);
    else if (button == "bigrocket")
        Scenes.bigRocket.tapped();
    else if (button == "booster")
        ui.activeBooster();
    else if (button == "idle")
        ui.collectIdlePrizeClicked(number);
    else if (button == "boss")
        ui.collectBossPrize(number);
    else
        throw new FormatException();
}

// Everything is read from the live components, so the output shows whatever the last frames and
// clicks left.
void print()
{
    // A positive body x scale prints as facing left, a zero or negative one as facing right.
    if (!planet)
    {
        var position = Scenes.character.transform.localPosition;
        Console.WriteLine($"character at ({position.x}, {position.y}) facing {(Scenes.character.body.localScale.x > 0 ? "left" : "right")}");
        return;
    }
    var ui = UIManager.instance;
    var upgrades = UpgradeValueManager.instance;
    string shown(GameObject panel) => panel.activeSelf ? "shown" : "hidden";
    Console.WriteLine($"money {ui.moneyText.text} | planet health {GameController.instance.planetHealthLeft}/{GameController.instance.planetHealth} | ads shown {AdManager.instance.adsShown}");
    Console.WriteLine($"panels: start {shown(ui.gameStartPanel)}, upgrade {shown(ui.upgradePanel)}, idle prize {shown(ui.idlePrizePanel)} [{ui.idlePrizeText.text}], boss prize {shown(ui.bossPrizePanel)} [{ui.bossPrizeText.text}]");
    var bar = new[] { ui.first_step_thin_part, ui.first_step_horizontal_part, ui.second_step_thin_part, ui.second_step_horizontal_part, ui.third_step_thin_part, ui.third_step_horizontal_part, ui.boss_step_thin_part };
    // Each of the seven bar parts prints '#' when its red channel is 0 and '-' otherwise; an Image
    // starts white, so '-' is the untouched look.
    Console.WriteLine($"level bar {ui.first_step_label.text} {ui.second_step_label.text} {ui.third_step_label.text} boss: {string.Concat(bar.Select(part => part.color.r == 0 ? '#' : '-'))}");
    for (int n = 1; n <= 5; n++)
    {
        // The upgrade texts and panels are separate public fields named by number, such as
        // upgrade_3_level_text, so they are found by name through reflection.
        string text(string part) => ((Text)typeof(UpgradeValueManager).GetField($"upgrade_{n}_{part}_text").GetValue(upgrades)).text;
        // An upgrade counts as enabled only when its panel image's alpha is exactly 1.
        var enabled = ((Image)typeof(UpgradeValueManager).GetField($"upgrade_{n}_panel").GetValue(upgrades)).color.a == 1;
        Console.WriteLine($"upgrade {n}: {text("level")} {text("prize")} {(enabled ? "enabled" : "disabled")}");
    }
    // The ring fill prints with two decimals, so 0.5 shows as 0.50.
    Console.WriteLine($"booster {ui.boosterTimerText.text} | big rocket ring {Scenes.bigRocket.outerCircleImage.fillAmount:0.00}, curtain {shown(Scenes.bigRocket.perde)}");
}
