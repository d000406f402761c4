/*
 * Maps the device language, as Unity reports it, to a short code string, and returns en for any
 * language without a case.
 */
using UnityEngine;

public class LanguageHelper  
{
    public LanguageHelper () {
    }

    public static string Get2LetterISOCodeFromSystemLanguage() {
       SystemLanguage lang = Application.systemLanguage;
       // Default, kept for every SystemLanguage value that has no case below.
       string letteriso = "en";
       switch (lang)
       {
            case SystemLanguage.Afrikaans:{ letteriso="af"; break;}
            case SystemLanguage.Arabic:{ letteriso="ar"; break;}
            case SystemLanguage.Basque:{ letteriso="eu"; break;}
            case SystemLanguage.Belarusian:{ letteriso="by"; break;}
            case SystemLanguage.Bulgarian:{ letteriso="bg"; break;}
            case SystemLanguage.Catalan:{ letteriso="ca"; break;}
            // Chinese and ChineseSimplified both give zh; any other Chinese value reaches the
            // default and gives en.
            case SystemLanguage.Chinese:{ letteriso="zh"; break;}
            case SystemLanguage.ChineseSimplified:{ letteriso="zh"; break;}
            case SystemLanguage.Czech:{ letteriso="cs"; break;}
            case SystemLanguage.Danish:{ letteriso="da"; break;}
            case SystemLanguage.Dutch:{ letteriso="nl"; break;}
            case SystemLanguage.English:{ letteriso="en"; break;}
            case SystemLanguage.Estonian:{ letteriso="et"; break;}
            case SystemLanguage.Faroese:{ letteriso="fo"; break;}
            case SystemLanguage.Finnish:{ letteriso="fi"; break;}
            case SystemLanguage.French:{ letteriso="fr"; break;}
            case SystemLanguage.German:{ letteriso="de"; break;}
            case SystemLanguage.Greek:{ letteriso="el"; break;}
            // iw and in are the older ISO codes for Hebrew and Indonesian; the same older codes
            // are used by Java's Locale.
            case SystemLanguage.Hebrew:{ letteriso="iw"; break;}
            case SystemLanguage.Hungarian:{ letteriso="hu"; break;}
            case SystemLanguage.Icelandic:{ letteriso="is"; break;}
            case SystemLanguage.Indonesian:{ letteriso="in"; break;}
            case SystemLanguage.Italian:{ letteriso="it"; break;}
            case SystemLanguage.Japanese:{ letteriso="ja"; break;}
            case SystemLanguage.Korean:{ letteriso="ko"; break;}
            case SystemLanguage.Latvian:{ letteriso="lv"; break;}
            case SystemLanguage.Lithuanian:{ letteriso="lt"; break;}
            case SystemLanguage.Norwegian:{ letteriso="no"; break;}
            case SystemLanguage.Polish:{ letteriso="pl"; break;}
            case SystemLanguage.Portuguese:{ letteriso="pt"; break;}
            case SystemLanguage.Romanian:{ letteriso="ro"; break;}
            case SystemLanguage.Russian:{ letteriso="ru"; break;}
            // sh is the code for Serbo-Croatian as a whole, not for Serbian or Croatian alone.
            case SystemLanguage.SerboCroatian:{ letteriso="sh"; break;}
            case SystemLanguage.Slovak:{ letteriso="sk"; break;}
            case SystemLanguage.Slovenian:{ letteriso="sl"; break;}
            case SystemLanguage.Spanish:{ letteriso="es"; break;}
            case SystemLanguage.Swedish:{ letteriso="sv"; break;}
            case SystemLanguage.Thai:{ letteriso="th"; break;}
            case SystemLanguage.Turkish:{ letteriso="tr"; break;}
            case SystemLanguage.Ukrainian:{ letteriso="uk"; break;}
            // Unknown is listed on its own but gives the same en as the default.
            case SystemLanguage.Unknown:{ letteriso="en"; break;}
            case SystemLanguage.Vietnamese:{ letteriso="vi"; break;}
            // The default case leaves en in place.
            default: break;
        }
        // The code returned may not be in Language.supportedLanguages (Polish gives pl, for
        // example). Passing it to Language.SetCurrent then selects en, so callers can pass the
        // result straight through.
        return letteriso;
    }
}
