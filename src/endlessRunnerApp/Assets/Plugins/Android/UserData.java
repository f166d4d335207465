package com.example.endlessrunnerapp.game;

// The player's data, read and saved by Player on Android
public class UserData
{
    public static int highScore;
    public static int runningPoints = 3;

    public static void updateHighScore(int score)
    {
        highScore = score;
    }

    public static void updateRunningPoints(int points)
    {
        runningPoints = points;
    }
}
