/*
 * A day, month and year picker built from three scrolling lists, where each scroll offset is
 * divided by a 50-unit row height to find the row under it. Scroll handlers clamp that row into
 * range and rebuild SelectedDate from it. The month and year handlers first call LimitToDate,
 * which shrinks or grows the day list to the month's length and pulls the day back if it no longer
 * fits. A 50 ms timer started in the constructor snaps the day ScrollView to whole rows until
 * Closed is set. ScrollToDate moves all three lists to a given date.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DravaNia.ViewModels;

namespace DravaNia.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTester : ContentView
    {
		private DateTime selectedDate;
		private ObservableCollection<SingleItem<int>> dates;
        /// <summary>
        /// Cleared by every day-list scroll event and set again at the end of every timer tick.
        /// </summary>
        private bool Snap;

        /// <summary>Set when the popup showing this view is dismissed; it stops the snapping timer.</summary>
        public bool Closed { get; set; }

        public Button DateButtonRef { get; set; }
        /// <summary>
        /// Each handler assigns through this setter, so the label always shows the stored date as
        /// dd/MM/yyyy.
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                DateLabel.Text = value.ToString("dd/MM/yyyy");
                selectedDate = value;
                OnPropertyChanged();
            }
        }
		public ObservableCollection<SingleItem<int>> Dates
		{
			get => dates;
			set
			{
				dates = value;
				OnPropertyChanged();
			}
		}
        public ObservableCollection<SingleItem<string>> Months { get; set; }
        public ObservableCollection<SingleItem<int>> Years { get; set; }

        public DateTester()
        {
            InitializeComponent();

            DateButtonRef = DateButton;

			Dates = new ObservableCollection<SingleItem<int>>();

			Months = new ObservableCollection<SingleItem<string>>
			{
			   new SingleItem<string>("January"),
			   new SingleItem<string>("February"),
			   new SingleItem<string>("March"),
			   new SingleItem<string>("April"),
			   new SingleItem<string>("May"),
			   new SingleItem<string>("June"),
			   new SingleItem<string>("July"),
			   new SingleItem<string>("August"),
			   new SingleItem<string>("September"),
			   new SingleItem<string>("October"),
			   new SingleItem<string>("November"),
			   new SingleItem<string>("December"),
			};

            Years = new ObservableCollection<SingleItem<int>>();

			// Starts with days 1 to 31, so Dates[i] holds day i+1; LimitToDate keeps this by only
			// trimming or appending at the end.
			for (int i = 1; i < 32; i++)
			{
				Dates.Add(new SingleItem<int>(i));
			}

            // The bound is exclusive, so the list runs from 1960 to the year before the current
            // one.
            for (int i = 1960; i < DateTime.Now.Year; i++)
            {
                Years.Add(new SingleItem<int>(i));
            }

            BindingContext = this;

            // Polls every 50 ms. Any scroll event clears Snap, so snapping only runs after one
            // full tick with no scrolling. That way it does not fight a drag still in progress.
            // The timer keeps repeating until the view is closed.
            Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
            {
                if (Closed)
                {
                    return false;
                }
                if (Snap)
                {
                    var ScrollYValue = MainSV.ScrollY;
                    // Rounds to the nearest 50-unit row. For example, 137 leaves 37, which is more
                    // than 25, so it goes to 150; 110 leaves 10, so it goes to 100.
                    var remainder = ScrollYValue % 50;
                    if (remainder > 25)
                    {
                        ScrollYValue = ScrollYValue - remainder + 50;
                    }
                    else
                    {
                        // Already at the top, so no scroll is issued and the tick ends early.
                        if (ScrollYValue == 0)
                        {
                            return true;
                        }
                        ScrollYValue -= remainder;
                    }
                    MainSV.ScrollToAsync(0, ScrollYValue, false);
                }
                Snap = true;
                return true;
            });
        }

        public async Task ScrollToDate(DateTime date)
        {
            SelectedDate = date;
            // Scrolls to the item object whose Value equals the year, not to an index.
            YearView.ScrollTo(Years.FirstOrDefault(y => y.Value.Equals(SelectedDate.Year)));
            // Months keeps January at index 0, so the month number minus one is its row.
            MonthView.ScrollTo(SelectedDate.Month - 1);
            // On scroll, offset / 50 gives the index into Dates, and day d sits at index d-1, so
            // offset 50*(d-1) selects day d.
            await MainSV.ScrollToAsync(0, 50 * (SelectedDate.Day - 1), false);
		}

        private void DateView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
		{
			// Convert.ToInt32 rounds to the nearest whole number. For example, offset 137 gives
			// 2.74, which becomes 3, so Dates[3] selects day 4.
			int startPos = Convert.ToInt32(e.VerticalOffset / 50);
			// Clamps the row to 0 through Count-1 so overscroll past either end still gives a
			// valid day.
			startPos = startPos >= Dates.Count ? Dates.Count - 1 : startPos;
			startPos = startPos >= 0 ? startPos : 0;

			int day = Dates[startPos].Value;

			SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, day);
		}

        private void MonthView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
		{
			// Any exception from resizing or building the date is caught and discarded below, so
			// the scroll event never fails.
			try
			{
				int startPos = Convert.ToInt32(e.VerticalOffset / 50);
				startPos = startPos >= Months.Count ? Months.Count - 1 : startPos;
				startPos = startPos >= 0 ? startPos : 0;

				string month = Months[startPos].Value;
				// Each case resizes the day list before changing the month. For example, 31/01
				// moved to April becomes 30/01 in LimitToDate, then 30/04 here.
				switch (month)
				{
					case "January":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 1, SelectedDate.Day);
						break;
					case "February":
						int lastdate = 28;
						// Any year divisible by 4 gets 29 days here.
						if (SelectedDate.Year % 4 == 0)
						{
							lastdate = 29;
						}
                        LimitToDate(lastdate);
						SelectedDate = new DateTime(SelectedDate.Year, 2, SelectedDate.Day);
						break;
					case "March":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 3, SelectedDate.Day);
						break;
					case "April":
                        LimitToDate(30);
						SelectedDate = new DateTime(SelectedDate.Year, 4, SelectedDate.Day);
						break;
					case "May":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 5, SelectedDate.Day);
						break;
					case "June":
                        LimitToDate(30);
						SelectedDate = new DateTime(SelectedDate.Year, 6, SelectedDate.Day);
						break;
					case "July":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 7, SelectedDate.Day);
						break;
					case "August":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 8, SelectedDate.Day);
						break;
					case "September":
                        LimitToDate(30);
						SelectedDate = new DateTime(SelectedDate.Year, 9, SelectedDate.Day);
						break;
					case "October":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 10, SelectedDate.Day);
						break;
					case "November":
                        LimitToDate(30);
						SelectedDate = new DateTime(SelectedDate.Year, 11, SelectedDate.Day);
						break;
					case "December":
                        LimitToDate(31);
						SelectedDate = new DateTime(SelectedDate.Year, 12, SelectedDate.Day);
						break;
				}
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Clamps the day to lastdate within the current month, then trims or extends Dates from
        /// the end until its last value equals lastdate.
        /// </summary>
        public void LimitToDate(int lastdate)
        {
            try
            {
                if (SelectedDate.Day > lastdate)
                {
                    SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, lastdate);
                }
                // For example, with 31 entries and lastdate 30, one entry is removed; with 28
                // entries and lastdate 31, days 29, 30 and 31 are appended.
                int listdate = Dates.LastOrDefault().Value;
                if (listdate > lastdate)
                {
                    for (; listdate > lastdate; listdate = Dates.LastOrDefault().Value)
                    {
                        Dates.RemoveAt(Dates.Count - 1);
                    }
                }
                else if (listdate < lastdate)
                {
                    while (listdate < lastdate)
                    {
                        Dates.Add(new SingleItem<int>(Dates.LastOrDefault().Value + 1));
                        listdate = Dates.LastOrDefault().Value;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void YearView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
		{
			int startPos = Convert.ToInt32(e.VerticalOffset / 50);
			startPos = startPos >= Years.Count ? Years.Count - 1 : startPos;
			startPos = startPos >= 0 ? startPos : 0;

			int year = Years[startPos].Value;
			// A year change can only alter February's length. For example, 29/02/1964 scrolled to
			// 1965 is clamped to 28/02/1964 by LimitToDate, then becomes 28/02/1965 below.
			if (SelectedDate.Month == 2)
			{
				int lastdate = 28;
				if (year % 4 == 0)
				{
					lastdate = 29;
				}
				LimitToDate(lastdate);
			}

			SelectedDate = new DateTime(year, SelectedDate.Month, SelectedDate.Day);
		}

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Stops the timer from snapping while the user is still scrolling; the next tick with
            // no scroll event sets it back.
            Snap = false;
			int startPos = Convert.ToInt32(e.ScrollY / 50);
			startPos = startPos >= Dates.Count ? Dates.Count - 1 : startPos;
			startPos = startPos >= 0 ? startPos : 0;

			int day = Dates[startPos].Value;

			SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, day);
        }
    }
}
