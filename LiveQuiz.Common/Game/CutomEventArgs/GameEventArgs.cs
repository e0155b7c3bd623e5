/*
 * EventArgs types for game events, each carrying at most one value to its handlers: a list of
 * wrong options, an answer, or a card's name; the match-end type holds no data.
 */
using System;
using System.Collections.Generic;

namespace LiveQuiz.Common.Game.CutomEventArgs
{
    public class MatchEndEventArgs : EventArgs
    {
        public MatchEndEventArgs(SingleGame game) { }
    }

    public class FiftyFiftyEventArgs : EventArgs
    {
        public FiftyFiftyEventArgs(List<string> wrongOptions) { WrongOptions = wrongOptions; }
        public List<string> WrongOptions { get; }
    }

    public class GoldenEventArgs : EventArgs
    {
        public GoldenEventArgs(string answer) { Answer = answer; }
        public string Answer { get; }
    }

    public class OppossitePlayerUsedCardEventArgs : EventArgs
    {
        public OppossitePlayerUsedCardEventArgs(string cardName) { CardName = cardName; }
        public string CardName { get; }
    }
}
