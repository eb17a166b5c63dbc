/*
 * Plain data stored through XmlSerializer, defaulting to zero stars and volumes of 1.
 */
using System;

[System.Serializable]
public class UserSettings
{
    public int normalStars = 0;
    public int perfectStars = 0;
    public float volumeMusic = 1f;
    public float volumeSFX = 1f;
}
