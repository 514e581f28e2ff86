/*
 * Holds the fixed layout of the battle scene: standing spots for two teams, hero spots, unit
 * facings and camera placements. It serves them through static methods backed by one instance,
 * built when the type is first used. The private constructor fills every array from hard-coded
 * numbers. It adds the shared scene offset to all team, hero and general camera positions, while
 * the skill cameras are written as ready-made world coordinates. The m_bHeroPK flag, set through
 * SetHeroPK, decides whether GetCameraConfig and SetCameraConfig use the three-entry general
 * camera set or the six-entry H set. Getters that return arrays or cCameraConfig objects hand out
 * the stored instances, so a caller's writes change what every later caller sees.
 */
using System;
[Serializable]
public class cBattleSceneDefine
{
    /// <summary>
    /// Ten standing spots for the right team, filled by the constructor. Slots 0 to 8 form a
    /// three-by-three grid and slot 9 sits apart at its own height; every entry already includes
    /// m_v3BattleSceneOffect.
    /// </summary>
    private UnityEngine.Vector3[] m_aRightTeamPos = new UnityEngine.Vector3[10];
    /// <summary>
    /// Left-team counterpart of m_aRightTeamPos with the same ten-slot layout: a three-by-three
    /// grid in slots 0 to 8 and a separate slot 9.
    /// </summary>
    private UnityEngine.Vector3[] m_aLeftTeamPos = new UnityEngine.Vector3[10];
    /// <summary>
    /// Yaw-only facing returned by GetLeftTeamRotate; Euler angles are in degrees, so this turns
    /// 285 degrees about the vertical axis.
    /// </summary>
    private UnityEngine.Quaternion m_qLeftTeamRotate = UnityEngine.Quaternion.Euler((float)(0), (float)(285), (float)(0));
    /// <summary>
    /// Right-team facing of 75 degrees yaw, returned by GetRightTeamRotate.
    /// </summary>
    private UnityEngine.Quaternion m_qRightRotate = UnityEngine.Quaternion.Euler((float)(0), (float)(75), (float)(0));
    /// <summary>
    /// Pet facings for each side, 306 and 48 degrees of yaw, returned by GetLeftPetRotate and
    /// GetRightPetRotate.
    /// </summary>
    private UnityEngine.Quaternion m_qLeftPetRotate = UnityEngine.Quaternion.Euler((float)(0), (float)(306), (float)(0));
    private UnityEngine.Quaternion m_qRightPetRotate = UnityEngine.Quaternion.Euler((float)(0), (float)(48), (float)(0));
    /// <summary>
    /// Sizes the constructor uses to allocate m_aCameraSet and m_aHCameraSet; instance field
    /// initializers run before the constructor body, so both are set by then. The constructor
    /// writes fixed indexes 0 to 2 and 0 to 5, so lowering either count makes those writes throw.
    /// </summary>
    private System.Int32 m_iCameraConfigCount = 3;
    private System.Int32 m_iHCameraConfigCount = 6;
    /// <summary>
    /// General camera set, used by GetCameraConfig and SetCameraConfig while m_bHeroPK is false.
    /// </summary>
    private cCameraConfig[] m_aCameraSet;
    /// <summary>
    /// H camera set, used by GetCameraConfig and SetCameraConfig while m_bHeroPK is true, and
    /// reachable at any time through GetHCameraConfig and SetHCameraConfig.
    /// </summary>
    private cCameraConfig[] m_aHCameraSet;
    /// <summary>
    /// World offset added to every team, hero and general camera position, which puts the layout
    /// around x and z of 10000. GetSceneOffset exposes it, and the subtraction in GetTeamDestince
    /// cancels it out.
    /// </summary>
    private UnityEngine.Vector3 m_v3BattleSceneOffect = new UnityEngine.Vector3((float)(10000), (float)(0), (float)(10000));
    /// <summary>
    /// Ground height given to team grid slots 0 to 8; slot 9 of each team and the hero spots use
    /// their own heights.
    /// </summary>
    private System.Single m_fDefaultCharacterY = -0.02923411f;
    /// <summary>
    /// Three spots per side laid out along the x axis at z 0 and height 0.1, offset like the team
    /// spots.
    /// </summary>
    private UnityEngine.Vector3[] m_RightHeroPos = new UnityEngine.Vector3[3];
    private UnityEngine.Vector3[] m_LeftHeroPos = new UnityEngine.Vector3[3];
    /// <summary>
    /// Chooses between the two camera sets; it starts false, so the general set is used until
    /// SetHeroPK(true) is called.
    /// </summary>
    private bool m_bHeroPK;
    /// <summary>
    /// Ten skill cameras per side, the same count as the team spot arrays. These entries also set
    /// near and far clip planes, which the general and H sets do not set here.
    /// </summary>
    private cCameraConfig[] m_aLeftSkillCamera = new cCameraConfig[10];
    private cCameraConfig[] m_aRightSkillCamera = new cCameraConfig[10];
    /// <summary>
    /// Runs from the static initializer of ms_pDefine; being private, it cannot be called from
    /// outside the class. Each camera array must be allocated and each cCameraConfig created before
    /// its fields are written, or the writes throw NullReferenceException.
    /// </summary>
    private cBattleSceneDefine()
    {
        this.m_aCameraSet = new cCameraConfig[this.m_iCameraConfigCount];
        this.m_aHCameraSet = new cCameraConfig[this.m_iHCameraConfigCount];
        {
            // Each block takes a ref to one array slot and assigns through it, writing the Vector3
            // straight into the array; the braces let every block reuse the name v3Pos. Right grid
            // columns sit at x -15.63, -19.20 and -22.75 and rows at z -7.18, -4.17 and -1.15,
            // filled column by column, so index = column * 3 + row. For example, slot 4 is column
            // 1, row 1: (-19.19677, y, -4.169474) plus the offset gives (9980.80, -0.029,
            // 9995.83).
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[0];
            v3Pos = new UnityEngine.Vector3(-15.62798f, this.m_fDefaultCharacterY, -7.184066f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[1];
            v3Pos = new UnityEngine.Vector3(-15.62798f, this.m_fDefaultCharacterY, -4.169474f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[2];
            v3Pos = new UnityEngine.Vector3(-15.62798f, this.m_fDefaultCharacterY, -1.151301f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[3];
            v3Pos = new UnityEngine.Vector3(-19.19677f, this.m_fDefaultCharacterY, -7.184066f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[4];
            v3Pos = new UnityEngine.Vector3(-19.19677f, this.m_fDefaultCharacterY, -4.169474f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[5];
            v3Pos = new UnityEngine.Vector3(-19.19677f, this.m_fDefaultCharacterY, -1.151301f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[6];
            v3Pos = new UnityEngine.Vector3(-22.75039f, this.m_fDefaultCharacterY, -7.184066f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[7];
            v3Pos = new UnityEngine.Vector3(-22.75039f, this.m_fDefaultCharacterY, -4.169474f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[8];
            v3Pos = new UnityEngine.Vector3(-22.75039f, this.m_fDefaultCharacterY, -1.151301f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aRightTeamPos[9];
            // Slot 9 breaks the grid: it uses its own height of 1.2154 instead of
            // m_fDefaultCharacterY and lies further along negative z.
            v3Pos = new UnityEngine.Vector3(-20.72656f, 1.2154f, -11.87402f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[0];
            // The left grid uses the same column-major order, with columns at x -8.37, -4.82 and
            // -1.15 and rows at z -7.24, -4.23 and -1.23. Its columns step toward positive x,
            // while the right grid's step toward negative x.
            v3Pos = new UnityEngine.Vector3(-8.369041f, this.m_fDefaultCharacterY, -7.24498f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[1];
            v3Pos = new UnityEngine.Vector3(-8.369041f, this.m_fDefaultCharacterY, -4.232922f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[2];
            v3Pos = new UnityEngine.Vector3(-8.369041f, this.m_fDefaultCharacterY, -1.230077f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[3];
            v3Pos = new UnityEngine.Vector3(-4.818684f, this.m_fDefaultCharacterY, -7.24498f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[4];
            v3Pos = new UnityEngine.Vector3(-4.818684f, this.m_fDefaultCharacterY, -4.232922f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[5];
            v3Pos = new UnityEngine.Vector3(-4.818684f, this.m_fDefaultCharacterY, -1.230077f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[6];
            v3Pos = new UnityEngine.Vector3(-1.147913f, this.m_fDefaultCharacterY, -7.24498f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[7];
            v3Pos = new UnityEngine.Vector3(-1.147913f, this.m_fDefaultCharacterY, -4.232922f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[8];
            v3Pos = new UnityEngine.Vector3(-1.147913f, this.m_fDefaultCharacterY, -1.230077f) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_aLeftTeamPos[9];
            // Like the right team's slot 9, this slot has its own height (0.8711286) and the same
            // z of -11.87402.
            v3Pos = new UnityEngine.Vector3(-3.401367f, 0.8711286f, -11.87402f) + this.m_v3BattleSceneOffect;
        }
        // Each slot must hold a cCameraConfig before the field writes below, since new array
        // entries of a class type start as null.
        System.Int32 i = 0;
        for (; i < this.m_iCameraConfigCount; i++)
            this.m_aCameraSet[i] = new cCameraConfig();
        i = 0;
        for (; i < this.m_iHCameraConfigCount; i++)
            this.m_aHCameraSet[i] = new cCameraConfig();
        // General set entries 0 to 2: each gets an offset position, an Euler rotation in degrees
        // and a field of view. GetCameraConfig returns these while m_bHeroPK is false.
        this.m_aCameraSet[0].v3Position = new UnityEngine.Vector3(-10.81042f, 11.4725f, 28.36699f) + this.m_v3BattleSceneOffect;
        this.m_aCameraSet[0].v3Rotate = new UnityEngine.Vector3(14.77354f, 181.8626f, (float)(0));
        this.m_aCameraSet[0].fFOV = 30;
        this.m_aCameraSet[1].v3Position = new UnityEngine.Vector3(-33.79702f, 7.476334f, 10.80949f) + this.m_v3BattleSceneOffect;
        this.m_aCameraSet[1].v3Rotate = new UnityEngine.Vector3(15.10484f, 129.1469f, 2.613044f);
        this.m_aCameraSet[1].fFOV = 31.479950f;
        this.m_aCameraSet[2].v3Position = new UnityEngine.Vector3(5.350006f, 6.581299f, 7.762985f) + this.m_v3BattleSceneOffect;
        this.m_aCameraSet[2].v3Rotate = new UnityEngine.Vector3(19.32961f, 227.1853f, 358.5622f);
        this.m_aCameraSet[2].fFOV = 31;
        // H set entries 0 to 2 come first, all with FOV 30.78464. Entries 3 to 5 keep nearly the
        // same rotations as 0 to 2 but sit higher and further out; for example, entry 3 is at
        // height 19.4 and z 40.9, against 8.7 and 17.7 for entry 0.
        this.m_aHCameraSet[0].v3Position = new UnityEngine.Vector3(-15.74650f, 8.707300f, 17.72710f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[0].v3Rotate = new UnityEngine.Vector3((float)(16), -176.8583f, 0.43739320f);
        this.m_aHCameraSet[0].fFOV = 30.78464f;
        this.m_aHCameraSet[1].v3Position = new UnityEngine.Vector3(-28.72040f, 12.08327f, 10.78108f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[1].v3Rotate = new UnityEngine.Vector3(31.50648f, 134.2414f, -3.332886f);
        this.m_aHCameraSet[1].fFOV = 30.78464f;
        this.m_aHCameraSet[2].v3Position = new UnityEngine.Vector3(-5.11407f, 10.80631f, 10.99958f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[2].v3Rotate = new UnityEngine.Vector3(27.06555f, -135.1294f, 0.8288727f);
        this.m_aHCameraSet[2].fFOV = 30.78464f;
        this.m_aHCameraSet[3].v3Position = new UnityEngine.Vector3(-14.46095f, 19.39972f, 40.86288f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[3].v3Rotate = new UnityEngine.Vector3((float)(15), -176.8583f, 0.43739320f);
        this.m_aHCameraSet[3].fFOV = 30.78464f;
        this.m_aHCameraSet[4].v3Position = new UnityEngine.Vector3(-44.36962f, 21.43707f, 23.26628f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[4].v3Rotate = new UnityEngine.Vector3(31.34093f, 134.2527f, -3.327026f);
        this.m_aHCameraSet[4].fFOV = 30.78464f;
        this.m_aHCameraSet[5].v3Position = new UnityEngine.Vector3(10.96613f, 22.10841f, 25.78332f) + this.m_v3BattleSceneOffect;
        this.m_aHCameraSet[5].v3Rotate = new UnityEngine.Vector3(29.00677f, -135.0973f, 0.8439636f);
        this.m_aHCameraSet[5].fFOV = 30.78464f;
        {
            // Hero spots: left x values are 2.25, -2.85 and -15.29 and right x values are -36.55,
            // -31.32 and -18.89, all at z 0 and height 0.1 before the offset.
            ref UnityEngine.Vector3 v3Pos = ref this.m_LeftHeroPos[0];
            v3Pos = new UnityEngine.Vector3(2.250053f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_LeftHeroPos[1];
            v3Pos = new UnityEngine.Vector3(-2.851499f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_LeftHeroPos[2];
            v3Pos = new UnityEngine.Vector3(-15.28908f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_RightHeroPos[0];
            v3Pos = new UnityEngine.Vector3(-36.54733f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_RightHeroPos[1];
            v3Pos = new UnityEngine.Vector3(-31.32201f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        {
            ref UnityEngine.Vector3 v3Pos = ref this.m_RightHeroPos[2];
            v3Pos = new UnityEngine.Vector3(-18.89243f, 0.1f, (float)(0)) + this.m_v3BattleSceneOffect;
        }
        // Skill camera positions are literal world coordinates near 10000 and do not add
        // m_v3BattleSceneOffect, so changing the offset moves the team spots but not these
        // cameras. Left entries 0 to 8 come in three x groups (about 9979, 9983 and 9987), with z
        // rising inside each group; all use FOV 25 and clip planes from 8 to 15.
        this.m_aLeftSkillCamera[0] = new cCameraConfig();
        this.m_aLeftSkillCamera[0].v3Position = new UnityEngine.Vector3(9979.155000000000f, 1.498380f, 9995.267000000000f);
        this.m_aLeftSkillCamera[0].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 1.083288f);
        this.m_aLeftSkillCamera[0].fFOV = 25;
        this.m_aLeftSkillCamera[0].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[0].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[1] = new cCameraConfig();
        this.m_aLeftSkillCamera[1].v3Position = new UnityEngine.Vector3(9979.820000000000f, 1.439489f, 9998.339000000000f);
        this.m_aLeftSkillCamera[1].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 1.083295f);
        this.m_aLeftSkillCamera[1].fFOV = 25;
        this.m_aLeftSkillCamera[1].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[1].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[2] = new cCameraConfig();
        this.m_aLeftSkillCamera[2].v3Position = new UnityEngine.Vector3(9980.107000000000f, 1.395732f, 10000.560000000000f);
        this.m_aLeftSkillCamera[2].v3Rotate = new UnityEngine.Vector3(359.4388f, 99.99908f, 1.095666f);
        this.m_aLeftSkillCamera[2].fFOV = 25;
        this.m_aLeftSkillCamera[2].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[2].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[3] = new cCameraConfig();
        this.m_aLeftSkillCamera[3].v3Position = new UnityEngine.Vector3(9983.212000000000f, 1.526668f, 9995.138000000000f);
        this.m_aLeftSkillCamera[3].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 0.1482687f);
        this.m_aLeftSkillCamera[3].fFOV = 25;
        this.m_aLeftSkillCamera[3].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[3].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[4] = new cCameraConfig();
        this.m_aLeftSkillCamera[4].v3Position = new UnityEngine.Vector3(9983.703000000000f, 1.473035f, 9997.902000000000f);
        this.m_aLeftSkillCamera[4].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 1.083295f);
        this.m_aLeftSkillCamera[4].fFOV = 25;
        this.m_aLeftSkillCamera[4].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[4].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[5] = new cCameraConfig();
        this.m_aLeftSkillCamera[5].v3Position = new UnityEngine.Vector3(9983.936000000000f, 1.417595f, 10000.670000000000f);
        this.m_aLeftSkillCamera[5].v3Rotate = new UnityEngine.Vector3(359.4388f, 99.99907f, 1.095666f);
        this.m_aLeftSkillCamera[5].fFOV = 25;
        this.m_aLeftSkillCamera[5].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[5].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[6] = new cCameraConfig();
        this.m_aLeftSkillCamera[6].v3Position = new UnityEngine.Vector3(9986.266000000000f, 1.541633f, 9995.351000000000f);
        this.m_aLeftSkillCamera[6].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 1.083288f);
        this.m_aLeftSkillCamera[6].fFOV = 25;
        this.m_aLeftSkillCamera[6].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[6].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[7] = new cCameraConfig();
        this.m_aLeftSkillCamera[7].v3Position = new UnityEngine.Vector3(9987.095000000000f, 1.490845f, 9998.078000000000f);
        this.m_aLeftSkillCamera[7].v3Rotate = new UnityEngine.Vector3(359.4153f, 101.2362f, 1.083295f);
        this.m_aLeftSkillCamera[7].fFOV = 25;
        this.m_aLeftSkillCamera[7].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[7].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[8] = new cCameraConfig();
        this.m_aLeftSkillCamera[8].v3Position = new UnityEngine.Vector3(9987.444000000000f, 1.435222f, 10000.900000000000f);
        this.m_aLeftSkillCamera[8].v3Rotate = new UnityEngine.Vector3(359.4388f, 99.99907f, 1.095666f);
        this.m_aLeftSkillCamera[8].fFOV = 25;
        this.m_aLeftSkillCamera[8].fNearClipPlane = 8;
        this.m_aLeftSkillCamera[8].fFarClipPlane = 15;
        this.m_aLeftSkillCamera[9] = new cCameraConfig();
        // Entry 9 differs from entries 0 to 8: it sits higher and further back, has a 28 degree
        // FOV and clips from 5 to 60.
        this.m_aLeftSkillCamera[9].v3Position = new UnityEngine.Vector3(9965.148000000000f, 4.663067f, 9999.660000000000f);
        this.m_aLeftSkillCamera[9].v3Rotate = new UnityEngine.Vector3(10.96261f, 104.1868f, 1.288684f);
        this.m_aLeftSkillCamera[9].fFOV = 28;
        this.m_aLeftSkillCamera[9].fNearClipPlane = 5;
        this.m_aLeftSkillCamera[9].fFarClipPlane = 60;
        // Right entries 0 to 8 follow the same pattern, in three x groups near 9997, 9992 and 9989
        // and facing about 253 degrees of yaw. They use FOV 25 and a far clip of 15, with a near
        // clip of 9 or 10 depending on the entry.
        this.m_aRightSkillCamera[0] = new cCameraConfig();
        this.m_aRightSkillCamera[0].v3Position = new UnityEngine.Vector3(9996.808000000000f, 1.621718f, 9996.471000000000f);
        this.m_aRightSkillCamera[0].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[0].fFOV = 25;
        this.m_aRightSkillCamera[0].fNearClipPlane = 9;
        this.m_aRightSkillCamera[0].fFarClipPlane = 15;
        this.m_aRightSkillCamera[1] = new cCameraConfig();
        this.m_aRightSkillCamera[1].v3Position = new UnityEngine.Vector3(9996.454000000000f, 1.621809f, 9999.335000000000f);
        this.m_aRightSkillCamera[1].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4214f, -0.00088736670f);
        this.m_aRightSkillCamera[1].fFOV = 25;
        this.m_aRightSkillCamera[1].fNearClipPlane = 9;
        this.m_aRightSkillCamera[1].fFarClipPlane = 15;
        this.m_aRightSkillCamera[2] = new cCameraConfig();
        this.m_aRightSkillCamera[2].v3Position = new UnityEngine.Vector3(9996.566000000000f, 1.619529f, 10002.290000000000f);
        this.m_aRightSkillCamera[2].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[2].fFOV = 25;
        this.m_aRightSkillCamera[2].fNearClipPlane = 9;
        this.m_aRightSkillCamera[2].fFarClipPlane = 15;
        this.m_aRightSkillCamera[3] = new cCameraConfig();
        this.m_aRightSkillCamera[3].v3Position = new UnityEngine.Vector3(9992.519000000000f, 1.631467f, 9996.087000000000f);
        this.m_aRightSkillCamera[3].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[3].fFOV = 25;
        this.m_aRightSkillCamera[3].fNearClipPlane = 10;
        this.m_aRightSkillCamera[3].fFarClipPlane = 15;
        this.m_aRightSkillCamera[4] = new cCameraConfig();
        this.m_aRightSkillCamera[4].v3Position = new UnityEngine.Vector3(9992.429000000000f, 1.629659f, 9999.064000000000f);
        this.m_aRightSkillCamera[4].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[4].fFOV = 25;
        this.m_aRightSkillCamera[4].fNearClipPlane = 10;
        this.m_aRightSkillCamera[4].fFarClipPlane = 15;
        this.m_aRightSkillCamera[5] = new cCameraConfig();
        this.m_aRightSkillCamera[5].v3Position = new UnityEngine.Vector3(9992.854000000000f, 1.626526f, 10002.310000000000f);
        this.m_aRightSkillCamera[5].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4214f, -0.00088736670f);
        this.m_aRightSkillCamera[5].fFOV = 25;
        this.m_aRightSkillCamera[5].fNearClipPlane = 9;
        this.m_aRightSkillCamera[5].fFarClipPlane = 15;
        this.m_aRightSkillCamera[6] = new cCameraConfig();
        this.m_aRightSkillCamera[6].v3Position = new UnityEngine.Vector3(9989.239000000000f, 1.592360f, 9996.525000000000f);
        this.m_aRightSkillCamera[6].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[6].fFOV = 25;
        this.m_aRightSkillCamera[6].fNearClipPlane = 9;
        this.m_aRightSkillCamera[6].fFarClipPlane = 15;
        this.m_aRightSkillCamera[7] = new cCameraConfig();
        this.m_aRightSkillCamera[7].v3Position = new UnityEngine.Vector3(9988.717000000000f, 1.637618f, 9999.437000000000f);
        this.m_aRightSkillCamera[7].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4215f, -0.00088736670f);
        this.m_aRightSkillCamera[7].fFOV = 25;
        this.m_aRightSkillCamera[7].fNearClipPlane = 10;
        this.m_aRightSkillCamera[7].fFarClipPlane = 15;
        this.m_aRightSkillCamera[8] = new cCameraConfig();
        this.m_aRightSkillCamera[8].v3Position = new UnityEngine.Vector3(9988.866000000000f, 1.635403f, 10002.230000000000f);
        this.m_aRightSkillCamera[8].v3Rotate = new UnityEngine.Vector3(359.8675f, 253.4214f, -0.00088736670f);
        this.m_aRightSkillCamera[8].fFOV = 25;
        this.m_aRightSkillCamera[8].fNearClipPlane = 10;
        this.m_aRightSkillCamera[8].fFarClipPlane = 15;
        this.m_aRightSkillCamera[9] = new cCameraConfig();
        // Like the left entry 9, this one stands out: it is higher, has a wider FOV of 30 and a
        // clip range of 5 to 60.
        this.m_aRightSkillCamera[9].v3Position = new UnityEngine.Vector3(10009.150000000000f, 4.729682f, 10004.800000000000f);
        this.m_aRightSkillCamera[9].v3Rotate = new UnityEngine.Vector3(11.30446f, 238.9608f, 359.3441f);
        this.m_aRightSkillCamera[9].fFOV = 30;
        this.m_aRightSkillCamera[9].fNearClipPlane = 5;
        this.m_aRightSkillCamera[9].fFarClipPlane = 60;
    }
    /// <summary>
    /// Single shared instance behind every static getter and setter; it is created when the type is
    /// initialized and never reassigned in this class.
    /// </summary>
    [NonSerializedAttribute()]
    private static cBattleSceneDefine ms_pDefine = new cBattleSceneDefine();
    /// <summary>
    /// Public, writable and not tied to the arrays: 10 matches the length of each team spot array,
    /// but changing it does not resize them.
    /// </summary>
    [NonSerializedAttribute()]
    public static System.Int32 s_iMaxCreatureCount = 10;
    /// <summary>
    /// 9 matches grid slots 0 to 8 of each team; like s_iMaxCreatureCount, it is only a number and
    /// resizes nothing.
    /// </summary>
    [NonSerializedAttribute()]
    public static System.Int32 s_iMaxTeamCount = 9;
    /// <summary>
    /// Switches which camera set GetCameraConfig and SetCameraConfig use; the null check skips the
    /// write if ms_pDefine is null.
    /// </summary>
    public static void SetHeroPK(bool bPK)
    {
        if (ms_pDefine != null) 
            ms_pDefine.m_bHeroPK = bPK;
    }
    /// <summary>
    /// Returns false when ms_pDefine is null, otherwise the stored flag.
    /// </summary>
    public static bool GetHeroPK()
    {
        return ms_pDefine != null && ms_pDefine.m_bHeroPK;
    }
    /// <summary>
    /// Returns the raw ground height, without the scene offset.
    /// </summary>
    public static System.Single GetCharacterY()
    {
        return ms_pDefine.m_fDefaultCharacterY;
    }
    public static UnityEngine.Vector3 GetSceneOffset()
    {
        return ms_pDefine.m_v3BattleSceneOffect;
    }
    /// <summary>
    /// Returns a copy, since Vector3 is a struct; an index outside 0 to 9 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static UnityEngine.Vector3 GetLeftTeamPosition(System.Int32 iIndex)
    {
        return ms_pDefine.m_aLeftTeamPos[iIndex];
    }
    /// <summary>
    /// Returns the stored array itself, so writing into it changes the spot that every later call
    /// returns.
    /// </summary>
    public static UnityEngine.Vector3[] GetLeftTeamPosition()
    {
        return ms_pDefine.m_aLeftTeamPos;
    }
    public static UnityEngine.Vector3 GetRightTeamPosition(System.Int32 iIndex)
    {
        return ms_pDefine.m_aRightTeamPos[iIndex];
    }
    public static UnityEngine.Vector3[] GetRightTeamPosition()
    {
        return ms_pDefine.m_aRightTeamPos;
    }
    /// <summary>
    /// Hero spot lookup; valid indexes are 0 to 2.
    /// </summary>
    public static UnityEngine.Vector3 GetLeftHeroPosition(System.Int32 iIndex)
    {
        return ms_pDefine.m_LeftHeroPos[iIndex];
    }
    public static UnityEngine.Vector3[] GetLeftHeroPosition()
    {
        return ms_pDefine.m_LeftHeroPos;
    }
    public static UnityEngine.Vector3 GetRightHeroPosition(System.Int32 iIndex)
    {
        return ms_pDefine.m_RightHeroPos[iIndex];
    }
    public static UnityEngine.Vector3[] GetRightHeroPosition()
    {
        return ms_pDefine.m_RightHeroPos;
    }
    /// <summary>
    /// Quaternion is a struct, so callers get copies and cannot change the stored facing through
    /// them.
    /// </summary>
    public static UnityEngine.Quaternion GetLeftTeamRotate()
    {
        return ms_pDefine.m_qLeftTeamRotate;
    }
    public static UnityEngine.Quaternion GetRightTeamRotate()
    {
        return ms_pDefine.m_qRightRotate;
    }
    public static UnityEngine.Quaternion GetLeftPetRotate()
    {
        return ms_pDefine.m_qLeftPetRotate;
    }
    public static UnityEngine.Quaternion GetRightPetRotate()
    {
        return ms_pDefine.m_qRightPetRotate;
    }
    /// <summary>
    /// Distance between slot 1 of the left and right grids. The shared offset cancels in the
    /// difference, which is (-8.369041 + 15.62798, 0, -4.232922 + 4.169474) = (7.258939, 0,
    /// -0.063448), a length of about 7.259.
    /// </summary>
    public static System.Single GetTeamDestince()
    {
        return ((ms_pDefine.m_aLeftTeamPos[1] - ms_pDefine.m_aRightTeamPos[1])).magnitude;
    }
    /// <summary>
    /// With m_bHeroPK true, it returns the H set entry for iIndex 0 to 5. Otherwise an iIndex of 3
    /// or more returns null instead of throwing, but a negative index still throws.
    /// </summary>
    public static cCameraConfig GetCameraConfig(System.Int32 iIndex)
    {
        bool bCase = true;
        // The do-while(false) runs its body once, so it acts as a plain if; returning inside it
        // skips the general set.
        do if (ms_pDefine.m_bHeroPK == bCase)
        {
            return ms_pDefine.m_aHCameraSet[iIndex];
        }
        while (false);
        // Guards the three-entry general set. For example, iIndex 4 with m_bHeroPK false returns
        // null, while the same call with the flag true returns H entry 4.
        if (iIndex >= 3)
        {
            return null;
        }
        return ms_pDefine.m_aCameraSet[iIndex];
    }
    /// <summary>
    /// Replaces the slot in whichever set m_bHeroPK selects, with no range guard: iIndex 3 to 5
    /// works only while the flag is true, and any index out of range throws. The stored reference
    /// is shared, so later callers get pConfig itself.
    /// </summary>
    public static void SetCameraConfig(System.Int32 iIndex, cCameraConfig pConfig)
    {
        {
            bool bCase = true;
            do if (ms_pDefine.m_bHeroPK == bCase)
            {
                ms_pDefine.m_aHCameraSet[iIndex] = pConfig;
                return;
            }
            while (false);
            // Reached only when m_bHeroPK is false, because the branch above returns.
            ms_pDefine.m_aCameraSet[iIndex] = pConfig;
        }
    }
    /// <summary>
    /// Returns the shared skill camera object for iIndex 0 to 9; changing its fields changes the
    /// stored config.
    /// </summary>
    public static cCameraConfig GetLeftSkillCamera(System.Int32 iIndex)
    {
        return ms_pDefine.m_aLeftSkillCamera[iIndex];
    }
    public static cCameraConfig GetRightSkillCamera(System.Int32 iIndex)
    {
        return ms_pDefine.m_aRightSkillCamera[iIndex];
    }
    /// <summary>
    /// Reads the H set regardless of m_bHeroPK.
    /// </summary>
    public static cCameraConfig GetHCameraConfig(System.Int32 iIndex)
    {
        return ms_pDefine.m_aHCameraSet[iIndex];
    }
    /// <summary>
    /// Writes the H set regardless of m_bHeroPK; valid indexes are 0 to 5.
    /// </summary>
    public static void SetHCameraConfig(System.Int32 iIndex, cCameraConfig pConfig)
    {
        ms_pDefine.m_aHCameraSet[iIndex] = pConfig;
    }
    /// <summary>
    /// Has an empty body, so calling it does nothing.
    /// </summary>
    public virtual void Main()
    {
    }
} //end of class cBattleSceneDefine
