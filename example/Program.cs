// The host's part: starts the endpoint stand-in, registers the scenes, loads the first one and plays a short
// session as a player would, printing one plain line a step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static int Main() {
        using (WebEndpoint endpoint = new WebEndpoint()) {
            Scenes.endpointUrl = endpoint.url;
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Engine.Run(1f);
            Say("Start screen: " + Count<AttracteeSetup>() + " attractees around the shape at " + Host.Player().position);

            Vector3 start = Host.Player().position;
            Host.Drag(start, start + new Vector3(1.5f, 1f, 0f), 30);
            Engine.Run(1f);
            Say("Dragged the shape from " + start + " to " + Host.Player().position);

            Host.Click("Play");
            Engine.Frame();
            Engine.Frame();
            Say("Pressed Play: " + Scene() + ", stars " + Host.Find<Text>("Stars").text + ", perfect stars " + Host.Find<Text>("Perfect Stars").text);
            foreach (LevelMenu level in UnityEngine.Object.FindObjectsOfType<LevelMenu>()) {
                Say(Button(level));
            }

            Host.Click("Unlock", "Tier 1");
            Engine.Frame();
            Say("Unlocked Tier 1: " + Button(Host.Find<LevelMenu>("Level 1")));

            Host.Click("Level 1");
            Host.RunUntil(() => Host.SceneIs("Level 1"), 10f);
            Engine.Run(0.5f);
            Say("Opened Level 1: " + Scene() + ", " + LevelManager.instance.pointsTotal + " points, " + Count<AttracteeSetup>() + " attractees");

            for (int i = 0; i < 3; i++) {
                Vector3 at = Host.Player().position;
                Host.Drag(at, at + new Vector3(i == 0 ? -1.2f : i == 1 ? 0.4f : -0.4f, 0.5f, 0f), 40);
            }
            Say("Dragged the shape in the level to " + Host.Player().position + ", progress " + LevelManager.levelProgress.ToString("F2"));

            EndScreen endScreen = LevelManager.instance.endScreenObject.GetComponent<EndScreen>();
            Host.RunUntil(() => endScreen.buttons.activeInHierarchy, 120f);
            Say("End screen: " + endScreen.textToDisplay.text + ", highscore badge " + endScreen.highscore.activeSelf + ", perfect badge " + endScreen.perfect.activeSelf);
            Host.WaitFor(() => endpoint.Forms().Count > 0, 10f);
            foreach (var form in endpoint.Forms()) {
                Say("Endpoint stand-in received " + form[1].Value + " with " + (form.Count - 2) + " data fields: " + string.Join(", ", form.Skip(2).Select(f => f.Key + "=" + f.Value)));
            }
            UserSettings settings = UserManager.SharedInstance().userSettings;
            Say("Stars: " + settings.normalStars + ", perfect stars: " + settings.perfectStars);

            Host.Click("Level Screen", "Buttons");
            Host.RunUntil(() => Host.SceneIs("_Level Screen"), 10f);
            Engine.Frame();
            Say("Back on " + Scene() + ": " + Button(Host.Find<LevelMenu>("Level 1")));
        }
        return 0;
    }

    static void Say(string line) => Console.WriteLine("> " + line);
    static string Scene() => "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static int Count<T>() => UnityEngine.Object.FindObjectsOfType<T>().Length;

    static string Button(LevelMenu level) {
        return "button " + level.name + ": title '" + level.title.text + "', score '" + level.score.text + "', star " + level.starFill.fillAmount.ToString("F2")
            + ", pressable " + level.GetComponent<Button>().interactable + ", completed " + level.completeImage.enabled + ", perfect " + level.perfectImage.enabled;
    }
}
