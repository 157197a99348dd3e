/*
 * Holds five AudioSource fields, one per interface action; it has no behaviour and plays nothing
 * itself.
 */
using SolvoNix;
using UnityEngine;
using UnityEngine.Audio;

public class Soundboard : MonoBehaviour
{
    public AudioSource ButtonClick = new AudioSource();
    public AudioSource StartNewGame = new AudioSource();
    public AudioSource ContinueGame = new AudioSource();
    public AudioSource StartAction = new AudioSource();
    public AudioSource NavigateBack = new AudioSource();
}
