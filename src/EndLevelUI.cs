/*
 * Fills the end-of-level panel's text fields with the elapsed time, the remaining coffee, their
 * point values, their sum and a message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EndLevelUI : MonoBehaviour
{
    public Text timeUnits;
    public Text timePoints;
    public Text coffeeUnits;
    public Text coffeePoints;
    public Text totalPoints;
    public Text flavorMessage;

    public void EndLevelResult(float elapsedTime, float pointsTime, float remainingCoffee, float pointsCoffee, string flavorText)
    {
        // Converts seconds to ticks. For example, 75.456 seconds displays as 1:15.45, with
        // milliseconds divided by 10 to give hundredths. Only the Minutes component is shown, so
        // whole hours are not displayed.
        System.TimeSpan time = new TimeSpan((long)(elapsedTime * 1000 * TimeSpan.TicksPerMillisecond));
        timeUnits.text = string.Format("{0}:{1:D2}.{2:D2}", time.Minutes, time.Seconds, time.Milliseconds / 10);
        // The int casts truncate toward zero rather than round.
        timePoints.text = string.Format("{0}", (int)pointsTime);
        coffeeUnits.text = string.Format("{0}%", (int)remainingCoffee);
        coffeePoints.text = string.Format("{0}", (int)pointsCoffee);
        totalPoints.text = string.Format("{0}", (int)(pointsTime + pointsCoffee));
        flavorMessage.text = flavorText;
    }
}
