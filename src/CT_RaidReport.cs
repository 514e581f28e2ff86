/*
 * Fills the guide selection form from a raid report. When Info has entries, the form is reset,
 * given the mob id and the whole array, and then receives one button for each item from index 2
 * onward. An empty array instead posts a fixed system message.
 */
using UnityEngine;

[System.Serializable]
public class CT_RaidReport : NetPacketClient {
	
	public DATA_LONG			MobID;
	public DATA_MIXED_ARRAY     Info;
	
	public CT_RaidReport( int id ) : base( id ) {	
		
		MobID = new DATA_LONG( args );
		Info = new DATA_MIXED_ARRAY( args );
		
	}
	
	public override void MsgUpdate() {	
		Debug.Log("CT017 CT_RaidRecord");
	
		cGUIForm form;
		
	  form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormGuideSelect));
		
		MudDataMixedArray all=Info.Value;		
		int Count=all.GetCount();	
	
		int i=0;		
		MudDataMixedArray NO_node=null;	
			
			if(Count!=0)
			{				
				if(form!=null)
				{		
					((cFormGuideSelect)form).ReSet();			
					((cFormGuideSelect)form).m_iMobID=(int)(MobID.Value);
					
					((cFormGuideSelect)form).ServerSetFirst(all);
					// Items 0 and 1 are skipped here, so button slots start at 0 for item 2. For
					// example, a Count of 5 fills buttons 0 to 2, and a null node leaves its slot
					// unset without shifting later ones.
					for(i=2;i<Count;i++)
					{
						NO_node=all.GetItem_MIXEDARRAY(i);	
						if(NO_node!=null)			
							((cFormGuideSelect)form).SetBtn(i-2,		
								NO_node.GetItem_STRING(0),
								NO_node.GetItem_INT(1),
								NO_node.GetItem_INT(2),
								NO_node.GetItem_STRING(3));
					}
				}	
				
				form.ShowToFront ();
			}
			else
			{
				form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if(form!=null)									
					((cFormSysVIM)form).Parse(main.g_StringTable.GetString("12726006","string_content"));
			}
	}
}
