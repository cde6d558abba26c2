// The host's part of the start (what Unity does before Main runs): builds the objects a scene would hold, adds Main
// with its fields set and the main script from the command line, then runs frames until the script calls
// Application.Quit or the frame count given on the command line.
// Usage: dotnet run --project example -- example/main.lua [frames]
using System;
using UnityEngine;

string script = args.Length > 0 ? args[0] : "example/main.lua";
int frames = args.Length > 1 ? int.Parse(args[1]) : int.MaxValue;

Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
RectTransform uiRoot = new GameObject("UIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
uiRoot.SetParent(canvas.transform, false);
RectTransform sceneUIRoot = new GameObject("SceneUIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
sceneUIRoot.SetParent(canvas.transform, false);
RectTransform sceneRoot = new GameObject("SceneRoot", typeof(RectTransform)).GetComponent<RectTransform>();

// Fields are set before Main wakes, as Unity does for a scene object.
GameObject host = new GameObject("Main");
host.SetActive(false);
Main main = host.AddComponent<Main>();
main.uiRoot = uiRoot;
main.sceneUIRoot = sceneUIRoot;
main.sceneRoot = sceneRoot;
main.sceneCamera = camera;
main.luaScript = script;
host.SetActive(true);

while (!Application.quitRequested && Time.frameCount < frames)
    Engine.RunFrame();
Console.WriteLine("frames run: " + Time.frameCount + (Application.quitRequested ? ", quit by the script" : ""));
