/*
 * Runs an instruction popup whose text, buttons and actions depend on an instruction type string
 * matched exactly: "Gamezop", "Quizzop", "survey" or "luckydrawtask". For the two game types the
 * constructor starts GetData, which fetches a link and the popup text from the server. For
 * "survey" and "luckydrawtask" the text comes from the object passed in. Button1Action then
 * branches on the same string: it opens the fetched link, closes the popup, or loads daily draw
 * data and opens that page. Button2 is shown only for "survey" and opens the profile page.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Installs.Interfaces;
using DravaNia.Models;
using DravaNia.Models.RequestModels;
using DravaNia.Services;
using DravaNia.Views.Draw;
using DravaNia.Views.Popups;
using DravaNia.Views.Profile;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class InstructionsPopUpViewModel : BaseViewModel
    {
        InstructionPopUpInfo instructionInfoObj;

        public InstructionPopUpInfo InstructionInfoObj
        {
            get { return instructionInfoObj; }
            set { instructionInfoObj = value; NotifyPropertyChanged("InstructionInfoObj"); }
        }

        ZopInfo zopInfoObj;

        public ZopInfo ZopInfoObj
        {
            get { return zopInfoObj; }
            set { zopInfoObj = value; NotifyPropertyChanged("ZopInfoObj"); }
        }

        /// <summary>
        /// Compared case-sensitively in the constructor and in Button1Action; a value matching none
        /// of the four strings gets blank buttons and a Button1 action that does nothing.
        /// </summary>
        public string InstructionType { get; set; }

        /// <summary>
        /// The button texts and Button2Visibility raise no change notification; the shown code sets
        /// them only in the constructor.
        /// </summary>
        public string Button1Text { get; set; }

        public AsyncCommand Button1Command { get; set; }
        public string Button2Text { get; set; }

        public AsyncCommand Button2Command { get; set; }

        public bool Button2Visibility { get; set; }

        public InstructionsPopUpViewModel(string InstructionType, object obj = null)
        {
            Button2Visibility = false;
            this.InstructionType = InstructionType;
            InstructionInfoObj = new InstructionPopUpInfo();
            ZopInfoObj = new ZopInfo();
            Button1Text = "";
            Button2Text = "";
            Button1Command = new AsyncCommand(() => Button1Action());
            Button2Command = new AsyncCommand(() => Button2Action());


            CurrentState = LayoutState.Success;

            // The game types switch to Loading and start GetData without awaiting it, so the
            // constructor returns while the request runs.
            if (InstructionType.Equals("Gamezop") || InstructionType.Equals("Quizzop"))
            {
                Button1Text = "Continue";
                CurrentState = LayoutState.Loading;
                GetData();
            }
            if (InstructionType.Equals("survey"))
            {
                Button2Visibility = true;
                // obj must be a Survey here and a SlotDetails in the lucky draw branch; another
                // type throws InvalidCastException, and null throws when PopUpData is read.
                Survey surveyobj = (Survey)obj;
                InstructionInfoObj = surveyobj.PopUpData;
                Button1Text = "Enter Daily Draw tasks";
                Button2Text = "Go to Profile page";
            }

            if (InstructionType.Equals("luckydrawtask"))
            {
                Button1Text = "Continue";
                SlotDetails slotDetailsobj = (SlotDetails)obj;
                InstructionInfoObj = slotDetailsobj.PopUpData;
            }
        }

        public async Task Button1Action()
        {
            if (InstructionType.Equals("Gamezop") || InstructionType.Equals("Quizzop"))
            {
                // Opens the fetched link through the platform service resolved by
                // DependencyService, then calls the fetched API with an empty body; this branch
                // leaves the popup open.
                DependencyService.Get<ICCT>().OpenLink(ZopInfoObj.ZopData.Link);
                StaticApi.ApiClient.CallAPI(ZopInfoObj.ZopData.API, new { });
            }

            if (InstructionType.Equals("luckydrawtask"))
            {
                await NavigationHelper.PopPopupAsync();
            }

            if (InstructionType.Equals("survey"))
            {
                CurrentState = LayoutState.Loading;

                try
                {

                    // The daily draw data is loaded before navigating, so the popup is dismissed
                    // only after the page is pushed. On a non-OK status or an exception the popup
                    // shows its content again.
                    var callbackApi = await StaticApi.ApiClient.CallAPI("/LuckyDraw/GetLuckyDrawDataForDailyDraw",
                   new { });
                    callbackApi.Content.ReadAsStringAsync();
                    if (callbackApi.StatusCode == HttpStatusCode.OK)
                    {
                        LuckyDrawItem luckyDrawResponse =
                        await callbackApi.Content.ReadAsAsync<LuckyDrawItem>();
                        CurrentState = LayoutState.Success;
                        await NavigationHelper.PushAsync(new DailyDrawPage(luckyDrawResponse));
                        await NavigationHelper.PopPopupAsync();

                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                CurrentState = LayoutState.Success;
            }
        }

        /// <summary>
        /// Always opens the profile page and then dismisses the popup, whatever InstructionType is.
        /// </summary>
        public async Task Button2Action()
        {
            await NavigationHelper.PushAsync(new ProfileDetailPage());
            await NavigationHelper.PopPopupAsync();
        }

        public async Task GetData()
        {
            try
            {
                // The type string goes as param, so one endpoint serves both Gamezop and Quizzop.
                var response = await StaticApi.ApiClient.CallAPI("/HomePage/GetGamezopOrQuizzopData",
                    new
                    {
                        param = InstructionType
                    });

                // Only an OK response replaces ZopInfoObj, copies its PopUpData into
                // InstructionInfoObj and sets None; another status or an exception leaves the
                // state at Loading.
                if (response.StatusCode == HttpStatusCode.OK)
                {

                    var strResponse = await response.Content.ReadAsStringAsync();
                    ZopInfoObj = await response.Content.ReadAsAsync<ZopInfo>();
                    InstructionInfoObj = ZopInfoObj.PopUpData;
                    CurrentState = LayoutState.None;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

    }
}
