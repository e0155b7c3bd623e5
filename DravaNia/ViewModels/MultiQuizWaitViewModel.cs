/*
 * Exposes the quiz timing from StaticHelper, read once at construction, so later reassignments of
 * that field go unseen.
 */
using Plugin.FirebaseAuth;
using DravaNia.Helpers;
using DravaNia.Models;

namespace DravaNia.ViewModels
{
    public class MultiQuizWaitViewModel : BaseViewModel
    {
        public QuizTiming quizTiming { get; set; }
        public MultiQuizWaitViewModel()
        {
            this.quizTiming = DravaNia.Helpers.StaticHelper.quizTiming;
        }
    }
}
