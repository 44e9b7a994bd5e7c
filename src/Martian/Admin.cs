/*
 * Interprets chat slash commands: "/c" and "/cc" work for everyone, while teleport and recording
 * commands run only when phpLogin.isAdmin is set. processChatCmd returns true when it handled the
 * text and false for anything unrecognised or refused. It reaches other systems through their
 * static s instances.
 */
using FENTEDOR;
using UnityEngine;

using Kryz.CharacterStats;

namespace Martian
{
public class Admin : MonoBehaviour
{
    static Admin _s;
    /// <summary>
    /// Reading s with no instance assigned builds a new GameObject named Admin carrying this
    /// component, so the getter never returns null.
    /// </summary>
    public static Admin s
    {
        get
        {
            if (_s == null)
            {
                _s = new GameObject("Admin").AddComponent<Admin>();
            }
            return _s;
        }
        set
        {
            _s = value;
        }
    }

    public bool processChatCmd(string cmd)
    {
        if (cmd == "/c")
        {
            toggleConsole();
            return true;
        }
        else if(cmd == "/cc")
        {
            clearConsole();
            return true;
        }

        //other commands only processed for logged in admins
        if(!phpLogin.isAdmin)
        {
            return false;
        }
        if(cmd == "/tbr")
        {
            // Teleports the current entity to the red spawn marker, then deactivates the red force
            // field when one exists in the scene.
            Game.s.client.curEntity.tf.position = GameObject.Find("spawnPos_red").transform.position;
            GameObject go = GameObject.Find("ForceField-red");
            if (go != null)
            {
                go.SetActive(false);
            }
            return true;
        }
        else if(cmd == "/tbb")
        {
            Game.s.client.curEntity.tf.position = GameObject.Find("spawnPos_blue").transform.position;
            GameObject go = GameObject.Find("ForceField-blue");
            if (go != null)
            {
                go.SetActive(false);
            }
            return true;
        }
        else if(cmd == "/tfb")
        {
            Game.s.client.curEntity.tf.position = FlagManager.s.flagBlue.tf.position;
            return true;
        }
        else if(cmd == "/tfr")
        {
            Game.s.client.curEntity.tf.position = FlagManager.s.flagRed.tf.position;
            return true;
        }
        else if (cmd == "/rec")
        {
            GameManager.s.isRecording = !GameManager.s.isRecording;
            print("isRecording = " + GameManager.s.isRecording);
            return true;
        }

        // Any other text, including unknown admin commands, is reported as unhandled.
        return false;
    }

    public void toggleConsole()
    {
        CanvasGame cnvGame = CanvasGame.s;

        cnvGame.dbPanel.SetActive(!cnvGame.dbPanel.GetActive());
    }

    public void clearConsole()
    {
        CanvasGame.s.dbLogTxt.text = "";
    }
}

}
