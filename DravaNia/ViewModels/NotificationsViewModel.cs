/*
 * Loads the player's notifications page by page from the server into an observable collection.
 * GetData derives a cursor from the last loaded item, skips a request for a cursor already asked
 * for, appends the returned page, and then sets the layout state. The constructor starts the first
 * load without awaiting it, and the threshold command loads each later page.
 */
using DravaNia.Helpers;
using DravaNia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Pages through the player's notifications, newest first, using the last notification's
    /// DocId as the cursor for the next page.
    /// </summary>
    public class NotificationsViewModel : BaseViewModel
    {
        public ObservableCollection<Notification> Notifications { get; set; }
        public AsyncCommand ThresholdReachedCommand { get; set; }
        /// <summary>
        /// Holds the cursor of the last request. Starting at "-1" differs from the empty first-page
        /// cursor, so the first call goes through.
        /// </summary>
        public string CalledIndex { get; set; } = "-1";

        public NotificationsViewModel()
        {
            CurrentState = LayoutState.Loading;
            Notifications = new ObservableCollection<Notification>();
            // Blocks overlapping runs of the command itself; the constructor's direct call is not
            // covered by this.
            ThresholdReachedCommand = new AsyncCommand(GetData, allowsMultipleExecutions: false);
            GetData();
        }

        public async Task GetData()
        {
            string docid;
            if (Notifications.Count == 0)
                docid = "";
            else
                docid = Notifications[Notifications.Count - 1].DocId;

            // A repeated cursor is skipped. For example, a page that adds nothing leaves the last
            // DocId unchanged, so later thresholds stop requesting.
            if (CalledIndex != docid)
            {
                CalledIndex = docid;
                try
                {
                    var response = await StaticApi.ApiClient.CallAPI("/Home/ReadNotifications", new { docid });
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var data = await response.Content.ReadAsAsync<List<Notification>>();
                        for (var i = 0; i < data.Count; i++)
                        {
                            Notifications.Add(data[i]);
                        }
                    }
                    else
                        CalledIndex = "-1";
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // Resetting to "-1", as after a non-OK reply, lets the next threshold retry
                    // the same cursor.
                    CalledIndex = "-1";
                }
            }

            // Empty shows only when nothing has loaded at all.
            if (Notifications.Count == 0)
            {
                CurrentState = LayoutState.Empty;
            }
            else
            {
                CurrentState = LayoutState.Success;
            }
        }
    }
}
