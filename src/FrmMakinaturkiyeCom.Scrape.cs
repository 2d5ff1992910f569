/*
 * Runs one pass of a paged list scrape in a WebView2 page, with a random wait before each step.
 * The pass either ends the run, hands off to GetList and GetDetail, or clicks to the next page and
 * continues through ScrollAndNextPage. Session holds the shared state: IsStopScroll, IsProcessing,
 * Page, ScrollKe, Targets and TargetLimit. The progress counter marks the last step reached, so
 * the catch block can report where a failure happened.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Obsalin.Shared;
using System.Threading.Tasks;
using Obsalin;
using WebView2.DevTools.Dom;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        public async Task ExecuteScrape()
        {
            // progress is overwritten before each step, and the catch block logs its latest value.
            // Some numbers are set on more than one branch, so a logged value can point to more
            // than one step.
            int progress = 0;
            try
            {
                progress = 1; Session.LastProcess = "브라우저 오픈 [{0}] / http://{1}";

                progress = 2;
                // All the work is gated on this flag. Once a branch sets IsStopScroll to true,
                // later calls skip the body entirely.
                if (Session.IsStopScroll == false)
                {
                    // The wait is in seconds, picked between IntervalListMin and IntervalListMax,
                    // and multiplied by 1000 because Task.Delay takes milliseconds. For example, 4
                    // becomes 4000 ms.
                    progress = 3; int wait = new RandomGenerator().RandomNumber(Session.Config.IntervalListMin, Session.Config.IntervalListMax); ShowWaiting(wait);
                    await Task.Delay(wait * 1000);
                    progress = 6; var headerMember = await Driver.FindElementSafe(Module1.SERT("頝頉餦餫餑頕餏頉", 1669780281), true);
                    // If this element is present, the page is treated as having no results: the
                    // scrape stops and a warning dialog is shown.
                    if (headerMember != null)
                    {
                        progress = 7;
                        StopScrape();
                        AddLog(BaseConfig<ScrapeTexts>.Current.NoResultStop, Module1.SERT("", 1581653223), true); ShowWarningDialog(BaseConfig<ScrapeTexts>.Current.NoResultStop, true);
                        return;
                    }

                    progress = 11; var search = await Driver.FindElementSafe(Module1.SERT("", 1200145351), true);
                    // A missing element or a ScrollKe above 1000 both end scrolling. The list and
                    // details are still collected before returning.
                    if (search == null) { progress = 12; Session.IsStopScroll = true; AddLog(BaseConfig<ScrapeTexts>.Current.ReachedLimitList, Module1.SERT("頼頛頓頚", 574593141), true); await GetList(); await GetDetail(); return; }
                    progress = 13; if (Session.ScrollKe > 1000) { progress = 11; Session.IsStopScroll = true; AddLog(string.Format(Module1.SERT("", 704495674), BaseConfig<ScrapeTexts>.Current.ReachedLimitScroll, Session.ScrollKe), Module1.SERT("甙甾甶甿", 1216902480), true); await GetList(); await GetDetail(); return; }

                    // The IsProcessing checks between awaits let a stop request take effect
                    // without waiting for the whole pass to finish.
                    if (!Session.IsProcessing) return;

                    progress = 12;
                    if (search != null)
                    {
                        await search.ScrollIntoViewIfNeededAsync();
                    }

                    // The count of this first list drives every branch below.
                    progress = 13; var list = await GetList();
                    var listCount = list.Count;
                    if (Session.IsDebug)
                    {
                        AddLog(string.Format(Module1.SERT("", 2094397346), Session.Page, listCount, Session.Targets.Count)
                            , Module1.SERT("撰撗撟撖", 1283155193), true);
                    }

                    progress = 14;
                    if (listCount > 0)
                    {
                        // GetList runs a second time here, and its result is not used.
                        progress = 15; await GetList();
                        if (Session.IsProcessing is false) return;
                        progress = 16;
                        var lastItem = list.LastOrDefault(); WebView2.DevTools.Dom.HtmlElement? nextPage = null; if (lastItem != null)
                        {
                            progress = 17;
                        }
                        // Once enough targets are collected, paging stops and only the detail step
                        // runs.
                        if (Session.Targets.Count >= Session.TargetLimit)
                        {
                            Session.IsStopScroll = true; AddLog(string.Format(Module1.SERT("", 339467901), BaseConfig<ScrapeTexts>.Current.ReachedLimitTarget, Session.TargetLimit, BaseConfig<ScrapeTexts>.Current.Data), Module1.SERT("\uEF0B\uEF2C\uEF24\uEF2D", 588443458), true);
                            await GetDetail();
                            return;
                        }
                        else
                        {
                            progress = 18; nextPage = await Driver.FindElementSafe(Module1.SERT("寺寺宠容寺寺宴宎家宺宻审宴宼宻宦寽审宰宭审寽导对寲孮寲导守", 1135827925), true);

                            // If no next-page element is found, this is treated as the last page,
                            // and details are fetched.
                            if (nextPage == null)
                            {
                                progress = 19;
                                Session.IsStopScroll = true;
                                await GetDetail();
                                return;
                            }
                            else
                            {
                                // The next page is clicked only when at least 3 items were listed.
                                // With 1 or 2 items, IsStopScroll stays false, so the call below
                                // runs ScrollAndNextPage again on the same page.
                                progress = 20; if (listCount >= 3)
                                {
                                    // Page is advanced before the click, and ScrollKe is reset to
                                    // 1 so the scroll limit counts from the start on the new page.
                                    Session.Page += 1; Session.ScrollKe = 1; progress = 21; if (nextPage != null)
                                    {
                                        progress = 22; wait = new RandomGenerator().RandomNumber(Session.Config.IntervalNextPageMin, Session.Config.IntervalNextPageMax); ShowWaiting(wait);
                                        await Task.Delay(wait * 1000);
                                        if (Session.IsProcessing is false) return;
                                        progress = 23; AddLog(string.Format(Module1.SERT("", 405782900), BaseConfig<ScrapeTexts>.Current.GoToPage, Session.Page), Module1.SERT("", 954091089), true);
                                        await nextPage.ScrollIntoViewIfNeededAsync();
                                        await nextPage.ClickAsync();
                                        // A second random wait gives the new page time to load
                                        // before the next pass.
                                        progress = 24; wait = new RandomGenerator().RandomNumber(Session.Config.IntervalNextPageMin, Session.Config.IntervalNextPageMax); ShowWaiting(wait);
                                        await Task.Delay(wait * 1000);
                                    }
                                    else
                                    {
                                        AddLog(BaseConfig<ScrapeTexts>.Current.LinkNextPageNotFound, Module1.SERT("", 2070665903), true);
                                    }
                                }
                            }
                        }
                    }
                    else { Session.IsStopScroll = true; AddLog(BaseConfig<ScrapeTexts>.Current.NoResultStop, Module1.SERT("얋얬얤얭", 1270728130), true); StopScrape(); }
                    // The scrape continues only if no branch above has set the stop flag.
                    progress = 25; if (Session.IsStopScroll is false) ScrollAndNextPage();
                }
            }
            catch (Exception ex)
            {
                // Every exception ends up here. It is logged with the last progress value and the
                // scrape is stopped, with no rethrow to the caller.
                AddLog(string.Format(Module1.SERT("", 1354948279), progress, ex.Message), Module1.SERT("", 322391066), true);
                StopScrape();
            }
        }
    }
}
