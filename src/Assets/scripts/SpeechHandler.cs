/*
 * Turns continuous speech recognition into player commands: Listen starts a recognizer whose
 * partial results are shown on screen and passed to Interpret, which sets the static movement,
 * jump and shoot flags that PlayerControl reads each frame. Words already acted on are kept in
 * commands so that a growing partial result does not act on them again, and that list is cleared
 * once an utterance is finally recognized.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;

public class SpeechHandler : MonoBehaviour
{

    SpeechRecognizer recognizer;
    public Text text;

    string displayMessage;

    private List<string> commands = new List<string>();

    void Start()
    {
        Listen();
    }

    void Update()
    {
        // Shows an ellipsis while the latest text is empty, as it is right after recognition has
        // started.
        text.text = (displayMessage == "") ? ("...") : (displayMessage);
    }

    async void Listen(){

        var config = SpeechConfig.FromSubscription("YOUR_SPEECH_SUBSCRIPTION_KEY", "westus");
        config.SpeechRecognitionLanguage = "en-us";

        recognizer = new SpeechRecognizer(config);

        recognizer.SpeechStartDetected += SpeechStart;
        recognizer.SpeechEndDetected += SpeechStop;

        recognizer.SessionStopped += SessionStop;
        recognizer.SessionStarted += SessionStart;
        recognizer.Recognizing += Recognizing;
        recognizer.Recognized += Recognized;



        // Handlers are attached before recognition starts so early events reach them;
        // displayMessage is emptied once starting completes.
        await recognizer.StartContinuousRecognitionAsync().ConfigureAwait(false);

        displayMessage = string.Empty;
    }

    /*
     * Method stops the recognition when the handler goes with its scene.
     */
    void OnDestroy()
    {
        recognizer.StopContinuousRecognitionAsync();
    }

    /*
     * Method indicates speech start.
     */
    void SpeechStart(object sender, RecognitionEventArgs args){
        print("speech start");
    }

    /*
     * Method indicates speech stop.
     */
    void SpeechStop(object sender, RecognitionEventArgs args){
        print("Speech stopped");
    }

    /*
     * Method indicates session start.
     */
    void SessionStart(object sender, SessionEventArgs args){
        print("session started");
    }

    /*
     * Method indicates session stop.
     */
    void SessionStop(object sender, SessionEventArgs args)
    {
        print("session stopped");
    }

    /*
     * Method indicates recognition session. It gets the text and sends for processing in the
     * Interpret method.
     */
    void Recognizing(object sender, SpeechRecognitionEventArgs args)
    {
        // Partial results repeat the whole utterance so far, for example "move" and then "move
        // forward", so Interpret relies on commands to act only on the newly added words.
        displayMessage = args.Result.Text;
        Interpret(args.Result.Text);
    }

    /*
     * Method is clearing list of commands after recognized.
     */
    void Recognized(object sender, SpeechRecognitionEventArgs args)
    {
        commands.Clear();
    }

    /*
     * Method is interpreting text into different player's Control.
     */
    private void Interpret(string msg){
        msg = msg.ToLower();
        List<string> newCommands = new List<string>();
        string[] arrCommands = msg.Split(' ');
        foreach(string command in arrCommands){
            // A word is taken when it has not been seen in this utterance; "shoot" is also taken
            // again while the partial text holds more copies of it than commands does, so a
            // repeated "shoot" sets the flag again on the later partial.
            if(!commands.Contains(command) || command == "shoot" && commands.FindAll(c => c == "shoot").Count < Array.FindAll(arrCommands, c => c == "shoot").Length){
                commands.Add(command);
                newCommands.Add(command);
            }
        }
        // "move forward" or "move"
        if(commands.Contains("move")){
            // Direction words count only when new in this partial and placed after "move"; for
            // example "move" then "move back" leaves commands as [move, back], index 1 is greater
            // than 0, so the player walks left.
            if(newCommands.Contains("forward") && commands.IndexOf("forward") > commands.IndexOf("move")){
                PlayerControl.playerDirection = Direction.Right;
                PlayerControl.moving = true;
            }else if(newCommands.Contains("back") && commands.IndexOf("back") > commands.IndexOf("move")){
                PlayerControl.playerDirection = Direction.Left;
                PlayerControl.moving = true;
            }else if(newCommands.Contains("move")){
                PlayerControl.moving = true;
            }
        }
        // "stop"
        if(newCommands.Contains("stop")){
            PlayerControl.moving = false;
        }
        // "jump"
        if(newCommands.Contains("jump") && PlayerControl.distanceToGround <= 0f){
            // Jump is requested only while the ground ray in PlayerControl reports a distance of
            // zero or less.
            PlayerControl.jumping = true;
        }
        // "turn around"
        if(commands.Contains("turn") && newCommands.Contains("around")&& commands.IndexOf("around") > commands.IndexOf("turn")){
            print("test");
            newCommands.Remove("around");
            // Flips the current facing without changing whether the player is moving.
            if (PlayerControl.playerDirection == Direction.Left){
                PlayerControl.playerDirection = Direction.Right;
            }else{
                PlayerControl.playerDirection = Direction.Left;
            }
        }
        // "shoot"
        if(newCommands.Contains("shoot")){
            PlayerControl.shoot = true;
        }
    }
}
