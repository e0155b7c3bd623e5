/*
 * Records an answer to a Question with its flags and timing; the toolkit generates observable
 * properties from these fields, so bound views are notified of each change.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using LiveQuiz.Common.Models;

namespace LiveQuiz.Common.Game;


[ObservableObject]
public partial class LiveAnswer
{
    /// <summary>
    /// Starts with zero time left, not correct and not skipped.
    /// </summary>
    public LiveAnswer()
    {
        TimeLeft = new TimeSpan(0, 0, 0);
        IsCorrect = false;
        Skipped = false;
    }

    [ObservableProperty] private Question question;

    [ObservableProperty] private string choosenAnswer = "";

    [ObservableProperty] private bool isCorrect;

    [ObservableProperty] private bool noMinus;

    [ObservableProperty] private bool isGolden;

    [ObservableProperty] private bool skipped;

    [ObservableProperty] private TimeSpan timeLeft;

    [ObservableProperty] private DateTime answeredTime;
}
