/*
 * Four suits stored as bytes, numbered 0 to 3 from Diamonds.
 */
using UnityEngine;
using LitJson;

public enum Suit : byte
{
    Diamonds,
    Clubs,
    Hearts,
    Spades
}
