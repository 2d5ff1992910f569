/*
 * Looks up the ID for a category name by comparing the given text against a fixed series of
 * values, each produced by a call to SERT, and returns the ID paired with the first match. The
 * lookup keeps no state, so it gives the same result however often or in whatever order it is
 * called.
 */
using Obsalin.Shared;
using static Module1;

namespace Obsalin
{
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        /// <summary>
        /// The switch tests its guards from top to bottom and stops at the first true one, so if
        /// two guards produce equal strings, the earlier case's ID wins. A null Category never
        /// matches the `string _` type pattern, so null falls through to default.
        /// </summary>
        private string GetCategoryId(string Category)
        {
            // This starting value is returned unchanged whenever no case matches, including for
            // null input.
            var CategoryId = "";

            // Each guard calls SERT again each time it is evaluated. A name near the bottom of the
            // list, or one that is not listed, therefore costs one SERT call per case above it
            // before the result is known.
            switch (Category)
            {
                // The string `==` operator compares ordinally and is case-sensitive, so a name
                // that differs only in letter case or trailing spaces will not match.
                case string _ when Category == SERT("ｨａﹶｈｙ）︙ﹶｅｌｄｌ）､ｈｂ｀ｇｈｅｈ｛︘", 144572201):
                    CategoryId = SERT("", 1043416538);
                    break;
                case string _ when Category == SERT("", 1856959237):
                    CategoryId = SERT("", 1786220945);
                    break;
                case string _ when Category == SERT("琵琖琟璐琒瑗琺琖琜琞琙琖琛琖琅畆瑗琁琒瑗琲琜琞琇琚琖琙琛琖琅畆", 202929271):
                    CategoryId = SERT("", 1354325630);
                    break;
                case string _ when Category == SERT("ᅓᅰᅢᅺဠᄱᅚᅰဎဠᅥᄱᅜᅰᅥᅳᅰᅰᄱᅜᅰᅺᅸᅿᅰᅽᅰᅣဠᄱᅧᅴᄱᅔᅺᅸᅡᅼᅰᅿᅽᅰᅣဠ", 1973358865):
                    CategoryId = SERT("", 1354804885);
                    break;

                case string _ when Category == SERT("", 1146583462):
                    CategoryId = SERT("", 380321043);
                    break;

                case string _ when Category == SERT("颏颤颮頶颹颾颸颣颳颯颦飪颇颿颾颬颫颡飪颇颫颡颣颤颫颦颫颸駻", 1497143498):
                    CategoryId = SERT("", 1007338038);

                    break;

                case string _ when Category == SERT("枷枕枂枙某枴朆枞朌暯朌枝某枽枑枛枙枞枑果枑枂曁", 989554672):
                    CategoryId = SERT("ﳧﳥﳲﳩﲭﳤﳯﳮﳵﳳﳵﳭﲭﳭﳡﳫﳩﳮﳡﳬﳡﳲﳩﲭﳣﲭﲱﲲﲶﲷﲵﲰ", 1065155712);
                    break;

                case string _ when Category == SERT("猻牍猘猝獜猱猝猗猕猒猝猐猝猎牍獜猊猙獜猹猗猕猌猑猝猒猐猝猎牍", 1058829180):
                    CategoryId = SERT("∑∟−∗≛∛∗∝∟∘∗√∗∄∟≛∀∓≛∓∝∟∆∛∗∘√∗∄∟≛∕≛≏≃≂≏≂", 2102403702);

                    break;

                case string _ when Category == SERT("", 231448597):
                    CategoryId = SERT("", 488827831);

                    break;

                case string _ when Category == SERT("萜蕥萦萰萵萢萵萠", 962692180):
                    CategoryId = SERT("ﵕﵔ﵏ﵙﵜ﵋ﵜ﵉ﴐﵞﴐﴏﴌﴌﴉﴌﴎ", 1569193277);

                    break;

                case string _ when Category == SERT("돫돊돇돑돌돏돊돈뎃돳돍덕돎돂돗돊돈", 1461826467):
                    CategoryId = SERT("", 177687573);

                    break;

                case string _ when Category == SERT("膜胁胍胀胍胘肌胿胍胂胍胕胅肌胡胍胇胅胂胍胀胍胞膝肌胚胉肌胩胇胅胜胁胍胂胀胍胞膝", 1914667180):
                    CategoryId = SERT("", 1981599514);

                    break;

                case string _ when Category == SERT("₸⇦⃗⇩⇩⇼↨⇑⇩⇸₹↨⇅⇩⇣⇡⇦⇩⇤⇩⇺₹↨⇾⇭↨⇍⇣⇡⇸⇥⇩⇦⇤⇩⇺₹", 1453007240):
                    CategoryId = SERT("", 1078157917);

                    break;

                case string _ when Category == SERT("樌橣欜歱歝歗歕歒歝歐歝歎樍欜歊歙欜歹歗歕歌歑歝歒歐歝歎樍", 1253272380):
                    CategoryId = SERT("", 548241872);
                    break;

                case string _ when Category == SERT("", 1750409386):
                    CategoryId = SERT("", 277601898);

                    break;

                case string _ when Category == SERT("", 2014202268):
                    CategoryId = SERT("⣄⣌⣝⣈⣅⢄⣀⣚⣅⣌⣄⣌⢄⣄⣈⣂⣀⣇⣈⣅⣈⣛⣀⢄⣟⣌⢄⣌⣂⣀⣙⣄⣈⣇⣅⣈⣛⣀⢄⣊⢄⢘⢛⢐⢜⢛⢛", 1117726889);
                    break;

                case string _ when Category == SERT("", 1411051476):
                    CategoryId = SERT("ᑠᑩᑦᑼᐢᑢᑮᑤᑦᑡᑮᑣᑮᑽᑦᐢᑪᑤᑦᑿᑢᑮᑡᑣᑮᑽᑦᐢᑹᑪᐢᑢᑮᑣᑵᑪᑢᑪᑣᑪᑽᑦᐢᑬᐢᐾᐼᐿᐹᐼᐹ", 229643279);
                    break;

                case string _ when Category == SERT("⨅⨳⨿⨤⩪⨏⭕⨦⨯⨤⨩⨯⩪⨇⨫⨡⨣⨤⨯⨦⨯⨸⨣", 1808804426):
                    CategoryId = SERT("", 189199446);

                    break;

                case string _ when Category == SERT("袓袯袢袰袷袪袨裣袎袢袨袪袭袢袯袢袱觲裣袵袦裣袆袨袪袳袮袢袭袯袢袱觲", 1825605827):
                    CategoryId = SERT("", 213373948);

                    break;

                case string _ when Category == SERT("", 1856151845):
                    CategoryId = SERT("", 1407215223);

                    break;

                case string _ when Category == SERT("뢫렑뢚뢁록렩렜렏렉륌록렩렘렎렉록렱렜렟렒렏렜렉레렋렜렏록렾렔렕렜렇렑렜렏륌록렋렘록렸렖렔렍렐렜렓렑렜렏륌", 510769277):
                    CategoryId = SERT("", 1446294159);

                    break;

                case string _ when Category == SERT("", 1706569119):
                    CategoryId = SERT("", 1301334103);
                    break;

                case string _ when Category == SERT("", 153482082):
                    CategoryId = SERT("", 1576024589);
                    break;

                case string _ when Category == SERT("腏腸腪耨腭腸脹腯腼脹腞腸腫腸腳脹腜腲腰腩腴腸腷腵腸腫耨", 150307097):
                    CategoryId = SERT("", 478983685);
                    break;


                // Reaching default leaves CategoryId at its starting value rather than raising an
                // error. Callers cannot tell an unknown category from one whose mapped ID equals
                // that value.
                default: break;
            }

            // A new category needs its own case above default. Its position matters only if its
            // guard yields the same string as an existing guard.
            return CategoryId;
        }
    }
}
