/*
 * Applies remote text commands to the player: one sets its world position, one its world rotation
 * and one the camera's local rotation. Each command's three numbers are parsed by numbers.
 */
using System;
using System.Globalization;

using UnityEngine;


public class JSCommands : MonoBehaviour {

    public Transform ownTransform;
    public Transform cameraTransform;

    public
    void pos(string command) {
        ownTransform.position = numbers(command);
    }

    public
    void rotPlayer(string command) {
        Vector3 angles = numbers(command);
        ownTransform.rotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }

    public
    void rotCamera(string command) {
        Vector3 angles = numbers(command);
        cameraTransform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }

    // the three numbers after the command's first word
    private
    Vector3 numbers(string command) {
        // Splits on any whitespace and ignores the first word; invariant culture makes "1.5" parse
        // the same in any locale, and fewer than four words throws IndexOutOfRangeException.
        string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture),
            float.Parse(words[2], CultureInfo.InvariantCulture),
            float.Parse(words[3], CultureInfo.InvariantCulture));
    }
}
