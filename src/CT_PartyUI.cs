/*
 * Dispatches raid-party packets by a subtype byte, with a long passed on as a clan index and a
 * mixed array as the payload. Subtypes 1 to 7 go to whichever of the listing, party,
 * party-settings, create-party and boss forms exist, while 8 and 9 go to the fast crusade form.
 * One forms variable is reused for each lookup, and unknown subtypes are ignored.
 */
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class CT_PartyUI : NetPacketClient
{
    public DATA_BYTE bServerData;

    public DATA_LONG bServerData1;

    public DATA_MIXED_ARRAY bServerData2;

    public CT_PartyUI(int id) : base(id)
    {
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_LONG(args);
        bServerData2 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        int i = bServerData.Value;
        // clanIndex is read for every subtype but used only by cases 1, 3 and 9.
        var clanIndex = bServerData1.Value;
        MudDataMixedArray data = bServerData2.Value;
        // forms is typed object, so each call casts it with as; RuntimeServices.ToBool on it acts
        // as the presence check before each call.
        object forms = null;
        int ctype = i;
        switch (ctype)
        {
            // Case 1 fills the party list for clanIndex and hides the boss form.
            case 1:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartyList)
                        .SetFormRaidPartyList(clanIndex, data);
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidBoss));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidBoss).Hide();
                break;

            case 2:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartyList).UpdatePartyList(data);
                break;

            // Case 3 hides the list, create and settings forms before filling the party form, so
            // of these four only the party form is left open.
            case 3:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartyList).Hide();
                forms =
                main.g_DesktopGame.GetForm(typeof(cFormRaidCreateParty));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidCreateParty).Hide();
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidPartySet));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartySet).Hide();

                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidParty));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidParty).SetFormRaidParty(clanIndex, data);
                break;

            // Cases 4 and 5 apply the same add or delete to both the party form and the settings
            // form, keeping the two in step.
            case 4:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidParty));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidParty).AddFormRaidParty(data);
                forms =
                    main.g_DesktopGame.GetForm(typeof(cFormRaidPartySet));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartySet).AddFormRaidPartySet(data);
                break;

            case 5:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidParty));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidParty).DelFormRaidParty(data);
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidPartySet));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartySet).DelFormRaidPartySet(data);
                break;

            // Case 6 removes party data from the list form only; case 7 closes the party form.
            case 6:
                forms =
                    main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidPartyList).DelPartyData(data);
                break;

            case 7:
                forms = main.g_DesktopGame.GetForm(typeof(cFormRaidParty));
                if (RuntimeServices.ToBool(forms))
                    (forms as cFormRaidParty).CloseFormParty();
                break;

            // Cases 8 and 9 use a plain null check instead of ToBool, and only case 9 passes
            // clanIndex along with the data.
            case 8:
                cFormFastCrusade fastForm_list =
                    (cFormFastCrusade) main.g_DesktopGame
                        .GetForm(typeof(cFormFastCrusade));
                if (fastForm_list != null)
                    fastForm_list.SetListFormServer(data);
                break;

            case 9:
                cFormFastCrusade fastForm_Count =
                    (cFormFastCrusade) main.g_DesktopGame
                        .GetForm(typeof(cFormFastCrusade));
                if (fastForm_Count != null)
                    fastForm_Count.UpdateListData(clanIndex, data);
                break;
        }
    }
}
