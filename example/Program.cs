/*
 * Loads the layout given as the first argument, with the rest as GameManager flags, and plays it
 * to the end. It then logs each stacked cube's height, constraints and colour, the camera's turn,
 * the trail colour and each obstacle's colour. Without arguments it prints usage and returns 1.
 */
using UnityEngine;

if (args.Length == 0)
{
    System.Console.WriteLine("usage: dotnet run --project example -- LAYOUT [FLAG ...]");
    return 1;
}
Level.Load(args[0], args[1..]);
Level.Play();

var stack = Level.Stack;
var trail = GameManager.instance.trail.materials[0].color;
var camera = GameObject.FindGameObjectWithTag("Cameraparent").transform;
Debug.Log($"summary: {stack.childCount} cubes in the stack; player at z {stack.position.z:0.00}, character at y {stack.GetComponent<Player>().character.transform.position.y}");
for (int i = 0; i < stack.childCount; i++)
{
    var cube = stack.GetChild(i);
    Debug.Log($"  cube {i}: height {cube.localPosition.y:0.000}, {cube.GetComponent<Rigidbody>().constraints}, {cube.GetComponent<MeshRenderer>().material.GetColor("_BaseColor")}");
}
Debug.Log($"  camera parent at {camera.eulerAngles.y} degrees about y; trail {trail}");
foreach (var obstacle in Object.FindObjectsOfType<DangerCubes>())
    Debug.Log($"  obstacle {obstacle.GetComponent<MeshRenderer>().material.GetColor("_BaseColor")}");
return 0;
