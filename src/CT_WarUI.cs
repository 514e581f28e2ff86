/*
 * Routes war list packets by a short type. Type 1 fills cFormWarList, 11 fills
 * cFormResourceWarList and 13 fills cFormWarChallengeInfo, each only if that form is present;
 * other types do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_WarUI : NetPacketClient {
	
	public DATA_SHORT		 bServerData;
	public DATA_MIXED_ARRAY	 bServerData1;	
	public DATA_MIXED_MAPPING bServerData2;
	
	public CT_WarUI( int id ) : base( id ) {
		
		bServerData = new DATA_SHORT( args );
		bServerData1 = new DATA_MIXED_ARRAY( args );
		bServerData2 = new DATA_MIXED_MAPPING( args );
	}
	
	
	public override void MsgUpdate() {
		
		int Type=(int)(bServerData.Value);		
		MudDataMixedArray data=bServerData1.Value;
		
		switch(Type)
		{
		    // Each form is fetched inside its own case, so only the form that the type targets is
		    // looked up.
		    case 1:
			cFormWarList warList=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarList)) as cFormWarList;	
			if(warList!=null)					
				warList.SetInitList(data);
		    break;
			
			case 11:
			cFormResourceWarList resourceWarList=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWarList)) as cFormResourceWarList;	
			if(resourceWarList!=null)					
				resourceWarList.SetContent(data);
			break;
			
			case 13:
			
			cGUIForm challengeInfo;
			challengeInfo=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo));
			if (challengeInfo!=null)
				((cFormWarChallengeInfo)challengeInfo).SetContent(data);
			break;
		}
		
	}
	
}
