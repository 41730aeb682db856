using System;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// Raised with this cat and the merge point: the midpoint of two cats, or the cat's own
    /// position when it evolves alone.
    /// </summary>
    public event Action<Cat, Vector3> MergeStartEvent;
    /// <summary>
    /// Raised once from MergeComplite and then cleared, so subscribers must add themselves again
    /// for each merge.
    /// </summary>
    public event Action MergeEndEvent;
    /// <summary>
    /// Raised only when HideCat runs with animation, after the rendering logic has finished hiding.
    /// </summary>
    public event Action CatHidEvent;
    /// <summary>
    /// Invoked when the cat is hidden or has teleported away, so the owner can take it back.
    /// </summary>
    public Action<Cat> KillMeAction;
	
    /// <summary>
    /// Called after a drag ends or on a click. A null result means no merge happens.
    /// </summary>
    public Func<Cat, Cat> FindPairFunc;
	
    //save data
    private CatItem savesCatItem;
    private CatDBItem actualCatInfo;	
	
    //another cat scripts
    [SerializeField] private CatsRenderingLogic catsRenderingLogic;
    public CatTapDragLogic catTapDragLogic;
    [SerializeField] private CircleCollider2D collider;
    private CatMoneyGeneratorLogic catMoneyGeneratorLogic;
    private CatAI catAI;

    //sounds
    [Header("Sounds")]
    [SerializeField] private SoundName catClickSound;
    [SerializeField] private SoundName catAfterMergeSound;

    /// <summary>
    /// Counts merges, landings and teleports that are still running, across every cat.
    /// </summary>
    private static int activeMergeProcess;

    //some info
    private Transform myTransform;

    /// <summary>
    /// When true, the cat gets the Astronomical AI, cannot be dragged, has no shadow and shows its
    /// region's opened count as text.
    /// </summary>
    private bool isLastCatInUniverse;
    /// <summary>
    /// Only assigned at its declaration here, so the AI scale is the base ScaleFactor times one.
    /// </summary>
    private float scaleMultiply = 1f;

    //check some merging stuff
    private bool isMergingCat;
    /// <summary>
    /// Must run before BecomeNewCat, because myTransform is cached here. Drag end is wired to the
    /// pair search for the cat's whole life. Each position change from the rendering logic is
    /// written into the saved item, but only while the cat holds one.
    /// </summary>
    public void Init(){
        myTransform = transform;
        catsRenderingLogic.Init();      
        catsRenderingLogic.ChangedPositionEvent += () => {
            if(savesCatItem == null)
                return;
            savesCatItem.Position = myTransform.localPosition;
        };
        catTapDragLogic.Init();      
        catTapDragLogic.EndDragEvent += CatWantToFindPair;
        catTapDragLogic.ClickEvent += () => {
            SoundController.Play2D( catClickSound );
        };              
    }

    /// <summary>
    /// Reads the saved item, so it fails once HideCat or a teleport has cleared it.
    /// </summary>
    public int GetId {
        get {
            return savesCatItem.Id;
        }
    }

    /// <summary>
    /// Drops the z part of the local position; GetVector3Position keeps it.
    /// </summary>
    public Vector2 GetPosition {
        get {
            return myTransform.localPosition;
        }
    }
	
    public Vector3 GetVector3Position {
        get {
            return myTransform.localPosition;
        }
    }
    
    public bool IsMergingCat {
        get {
            return isMergingCat;
        }
    }
	
    //for make some checking before landing
    private void CheckBefore(Action action){        
        int actualOpenedCatsCount = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // newCatsCount is how many ids this cat is ahead of the opened count; for example id 6 with 6
        // opened cats gives 1, so one new cat is being opened now.
        int newCatsCount = savesCatItem.Id + 1 - actualOpenedCatsCount;
        if(newCatsCount > 0){ // means we have new region
            // The planet index on system 0 cycles through 0, 1 and 2; for example, 2 steps to 3
            // and wraps to 0.
            if( actualOpenedCatsCount % Constants.CatsInEachRegion == 0 && actualOpenedCatsCount >= 24 ) { // means the universe ended        
                GuiController.Instance.OpenSuccessRestartGamePopup();
                
                int actualPlanetIndex = PlayerData.PlayerStatisticData.GetChosenPlanetOnSystem( 0 );
                actualPlanetIndex++;
                if(actualPlanetIndex > 2)
                    actualPlanetIndex = 0;
                
                PlayerData.PlayerStatisticData.SetChosenPlanetOnSystem( 0, actualPlanetIndex );
            
                //make new start game
                GameController.Instance.CatController.lastCat.KillCat(); // kill last cat
                // The method returns before the action runs, so this cat never lands, spawns money
                // or joins the AI; the region block from BecomeNewCat is released here instead.
                KillCat();

                UnblockPossibleToChangeRegion();
                return;
            }
                        
            // Even with a new cat, the action may wait behind the planet popup and only run when
            // that popup calls it.
            ShowChoosePlanetPopup( action );
            return;
        }
        // No id is ahead of the opened count, so the cat lands right away.
        action();
    }

    /// <summary>
    /// The region buttons stay blocked until AfterLandingInit, or until the universe-end branch in
    /// CheckBefore releases them. savesCatItem and actualCatInfo are set first, because CheckBefore
    /// reads the Id and the landing action reads both.
    /// </summary>
    public void BecomeNewCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false, bool withLanding = false){
        BlockPossibleToChangeRegion();
        isMergingCat = false;
        savesCatItem = catItem;
        actualCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);

        isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo);

        // Puts the final scale and saved position in place first. LandingOperation reads this
        // scale as its end scale.
        Action afterLandingCheck = () => {   
            collider.enabled = true;    

            myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactorWithMultiply;
            myTransform.localPosition = savesCatItem.Position;
            catsRenderingLogic.enabled = true;            
            catsRenderingLogic.ShowCat();
            catsRenderingLogic.CatSprite = actualCatInfo.ChangedCatSprite;
            catsRenderingLogic.VisibleLight = false;
            catsRenderingLogic.VisibleHat = false;

            // Needs savesCatItem to be set, since the hat is looked up by universe and cat id.
            RefreshHat();
            
            catsRenderingLogic.VisibleShadow = !isLastCatInUniverse;
            
            if(withLanding)          
                LandingOperation(withPlaySound, spawnDiamond);        
            else
                AfterLandingInit(withPlaySound, spawnDiamond);   
        };
        
        CheckBefore(afterLandingCheck);
    }

    /// <summary>
    /// The cat starts at double size at (-4.5, 6). It flies along a 1.5 s Catmull-Rom path,
    /// shrinking back to its end scale during the first second. AfterLandingInit runs only when the
    /// sequence completes.
    /// </summary>
    private void LandingOperation(bool withPlaySound, bool spawnDiamond){
        Sequence seq = DOTween.Sequence();

        Vector3 endScale = myTransform.localScale;
        myTransform.localScale = endScale * 2;
        myTransform.localPosition = new Vector2(-4.5f, 6) ;

        Vector3[] path = GeneratePath(myTransform.localPosition);
        seq.Append(myTransform.DOPath( path , 1.5f, PathType.CatmullRom, PathMode.TopDown2D,5));
        seq.Join(myTransform.DOScale(endScale, 1f));

        seq.OnComplete(()=>{
            AfterLandingInit(withPlaySound, spawnDiamond);        
        });
    }	

    /// <summary>
    /// From the start (-4.5, 6) this gives (-2.25, 6) and then (0, -1). The Vector2 assignments
    /// leave z at zero.
    /// </summary>
    private Vector3[] GeneratePath(Vector3 startPosition){
        Vector3[] path = new Vector3[3];
        path[0] = startPosition;

        path[1] = new Vector2(startPosition.x / 2f, startPosition.y) ;
        path[2] = new Vector2(0, -1);

        return path;
    }
	
    /// <summary>
    /// Opens the planet popup and hands it the landing action when the opened count is a nonzero
    /// multiple of CatsInEachRegion above one. Otherwise the action runs at once.
    /// </summary>
    private void ShowChoosePlanetPopup(Action afterLanding){
        int openedCatsCount = PlayerData.PlayerProgressData.GetCountOpenedCats();
        if( openedCatsCount % Constants.CatsInEachRegion == 0 && openedCatsCount > 1){ // means we need choose new region
            GuiController.Instance.OpenChoosePlanetPopup( afterLanding );	
            return;	
        }	
        afterLanding();
    }
    	
    /// <summary>
    /// Creates a fresh money generator for each landing and releases the region block before any
    /// new-cat popup opens.
    /// </summary>
    private void AfterLandingInit(bool withPlaySound, bool spawnDiamond){
        catMoneyGeneratorLogic = new CatMoneyGeneratorLogic(actualCatInfo);		
        if(spawnDiamond){            
            catMoneyGeneratorLogic.GenerateDiamond(collider.bounds.min, collider.bounds.max, true); 
        }

        if(withPlaySound)
            SoundController.Play2D( catAfterMergeSound );
        
        int actualOpenedCatsCount = PlayerData.PlayerProgressData.GetCountOpenedCats();
        int newCatsCount = savesCatItem.Id + 1 - actualOpenedCatsCount;
        UnblockPossibleToChangeRegion();
        if(newCatsCount > 0){ // means we have new cat
            // Walks the new ids from oldest to newest. For example, id 7 with 6 opened cats gives
            // 2, so popups open for ids 6 and then 7, and each id's region gets one more opened
            // cat.
            for(int i = newCatsCount - 1; i >= 0; --i){                
                int index = savesCatItem.Id - i;
                CatDBItem itemCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, index);
                PlayerData.PlayerProgressData.AddNewCatInRegion(itemCat.IdRegion);
                
                NewCatPopup newCatPopup = GuiController.Instance.OpenNewCatPopup();                    
                newCatPopup.SetCatInfo( index );                    
                // The first popup opened is the last one closed; ContinueInit runs once, when it
                // closes.
                if(i == newCatsCount - 1){
                    newCatPopup.ClosedEvent += (BasePopup basepopup)=>{
                        ContinueInit(true);					
                    };
                }
            }
            // Returns without calling ContinueInit, which waits for the popup's close.
            catsRenderingLogic.CatSprite = actualCatInfo.ChangedCatSprite;
            return;
        }

        ContinueInit(false);              
    }
    
    /// <summary>
    /// needWindow is true only when this runs from the new-cat popup close. A cat whose region is
    /// not the shown one drops its generator and teleports away, instead of getting AI and input.
    /// </summary>
    private void ContinueInit(bool needWindow){
        catsRenderingLogic.VisibleText = isLastCatInUniverse;
        
        if(!IsCatOnItsRegion){
            if(isLastCatInUniverse){
                // Halves the final scale so the teleport starts from a smaller last cat.
                myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactorWithMultiply / 2;
                catsRenderingLogic.VisibleText = false;
            }
            catMoneyGeneratorLogic.Dispose();
            catMoneyGeneratorLogic = null;

            StartTeleportingCat(needWindow);                    	
            return;
        }
        
        if(isLastCatInUniverse)
            catsRenderingLogic.LevelText = PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(actualCatInfo.IdRegion).ToString();

        TypeAI type = isLastCatInUniverse ? TypeAI.Astronomical : TypeAI.UsualCat;
        // The AI target scale uses the base ScaleFactor times scaleMultiply, not
        // ScaleFactorWithMultiply.
        catAI = new CatAI(myTransform, type, Vector3.one * actualCatInfo.ScaleFactor * scaleMultiply); 

        // Subscription order matters: the coin is generated first, then the AI resumes after the
        // give-coin animation.
        catAI.CatGivesCoinEvent += GenerateCoin;
        catAI.CatGivesCoinEvent += catAI.Resume;
        catAI.StartAI();

        catTapDragLogic.ClickEvent += OnCatClickHandler;

        if(isLastCatInUniverse){
            catTapDragLogic.SetDraggable(false);
        } else {
            catTapDragLogic.SetDraggable(true);

            // Draggable cats also try to pair on a click, in addition to the drag-end subscription
            // from Init.
            catTapDragLogic.ClickEvent += CatWantToFindPair;

            catTapDragLogic.StartDragEvent += catAI.Pause;
            catTapDragLogic.DragEvent += catAI.Pause;
            catTapDragLogic.EndDragEvent += catAI.Resume;
        }
        
        // Starts the scale from zero, so the pop-in grows to the final scale over 0.25 s.
        CreatingAnimation();
    }

    private void CreatingAnimation(){
        myTransform.localScale = Vector3.zero;
        myTransform.DOScale(Vector3.one * actualCatInfo.ScaleFactorWithMultiply, 0.25f).SetEase(Ease.OutCubic);
    }
	
    public void HideCat(float timeHidding = 0.05f , bool withAnim = false){        
        // Cats outside the shown region are left alone; that includes the return before
        // savesCatItem is cleared, so a cat already hidden is left alone too.
        if(savesCatItem == null || savesCatItem.IdRegion != PlayerData.ActualRegion)
            return;
        
        savesCatItem = null;
        collider.enabled = false;

        // Removing handlers that were never added does nothing, so this is fine for cats that
        // never reached ContinueInit.
        catTapDragLogic.ClickEvent -= CatWantToFindPair;
        catTapDragLogic.ClickEvent -= OnCatClickHandler;
        
        // A cat that ended the universe is hidden before it got its AI and money generator.
        if(catAI != null){
            catTapDragLogic.StartDragEvent -= catAI.Pause;
            catTapDragLogic.DragEvent -= catAI.Pause;
            catTapDragLogic.EndDragEvent -= catAI.Resume;

            catAI.CatGivesCoinEvent -= GenerateCoin;
            catAI.CatGivesCoinEvent -= catAI.Resume;

            catMoneyGeneratorLogic.Dispose();
            catMoneyGeneratorLogic = null;
        
            catAI.Dispose();
            catAI = null;
        }

        // Without animation, KillMeAction runs at once and CatHidEvent is not raised. timeHidding
        // only matters with animation.
        if(withAnim){
            catsRenderingLogic.HideCat(timeHidding, () => {
                if(KillMeAction != null)
                    KillMeAction(this);   

                if(CatHidEvent != null)
                    CatHidEvent();                
            });
        }else{
            if(KillMeAction != null)
                KillMeAction(this);   
        }
    }
	
    public SpriteRenderer GetRenderingLogicObject(){
        return catsRenderingLogic.CatRenderingSpriteRenderer;
    }
	
    /// <summary>
    /// The light shows once per saved item, because the flag is stored on the CatItem and survives
    /// with it.
    /// </summary>
    public void StartLighting() { 
        if(savesCatItem.IsShowedLight)
            return;        
        catsRenderingLogic.VisibleLight = true;
        savesCatItem.IsShowedLight = true;
    }

    public void RefreshHat (){
        int hatIndex = PlayerData.PlayerResourcesData.GetActualHatOfCat(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);
        catsRenderingLogic.HatSprite = HatsDB.GetOrganicHatInfo(hatIndex).HatSprite;
    }

    /// <summary>
    /// Spawns the coin within the collider's bounds, using the tap logic's bonus multiplier. It
    /// needs the money generator that ContinueInit keeps only for cats on the shown region.
    /// </summary>
    private void GenerateCoin() {
        catMoneyGeneratorLogic.GenerateCoin(collider.bounds.min, collider.bounds.max, catTapDragLogic.BonusMultiply);
    }
    
    private void GenerateCoinRD() {
        catMoneyGeneratorLogic.GenerateCoin(collider.bounds.min, collider.bounds.max, catTapDragLogic.BonusMultiply, true);
    }
	
    /// <summary>
    /// Schedules 20 calls, 0.01 s apart, so the rain spans 0.19 s.
    /// </summary>
    public void CoinRDRain(){	 
        TweenCallback generateCoinRD = () => {
            GenerateCoinRD();
        };		
        for(int i = 0; i < 20; ++i){
            DOVirtual.DelayedCall(i * 0.01f, generateCoinRD);
        }
    }
	
    /// <summary>
    /// Takes its own region block, separate from the landing's. Over one second the cat fades in
    /// half that time, rises to 1.5 times the camera's orthographic size and scales to 3. When the
    /// sequence completes, the cat clears its data, asks to be killed, optionally sets up a landing
    /// and the new-planet popup, and then releases the block.
    /// </summary>
    private void StartTeleportingCat(bool needWindow){
        BlockPossibleToChangeRegion();
        catsRenderingLogic.enabled = false;
        collider.enabled = false;
        
        float time = 1f;
        catsRenderingLogic.HideCat(time / 2, null);
        
        Sequence seq = DOTween.Sequence();
        seq.Append(myTransform.DOLocalMoveY(Camera.main.orthographicSize * 1.5f , time).SetEase(Ease.Linear));
        seq.Join(myTransform.DOScale(3, time).SetEase(Ease.Linear));
        seq.OnComplete(()=>{
            savesCatItem = null;
            
            if(KillMeAction != null)
                KillMeAction(this);   
            
            if(needWindow){
                GameController.Instance.SetCatLandingOperation();
                GuiController.Instance.OpenNewPlanetPopup();                
            }   
            
            UnblockPossibleToChangeRegion();
        });
    }

    /// <summary>
    /// The last cat's AI is not paused. Both kinds resume through CatGivesCoinEvent after the
    /// give-coin animation.
    /// </summary>
    private void OnCatClickHandler(){
        PlayerData.PlayerStatisticData.ClickCount++;
        if(!isLastCatInUniverse)
            catAI.Pause();       
        catAI.StartGiveCoinAnimate();                
    }

    private bool IsCatOnItsRegion {
        get {
            return PlayerData.ActualRegion == actualCatInfo.IdRegion;
        }
    }
	
    /// <summary>
    /// Moves to its own position, which is only a 0.5 s wait, then dies. MergeComplite releases the
    /// block taken here.
    /// </summary>
    public void EvolveWithoutPair() {
        isMergingCat = true;
        Vector2 thisPosition = GetPosition;
        float duration = 0.5f;
        BlockPossibleToChangeRegion();
        if(MergeStartEvent != null)
            MergeStartEvent(this, thisPosition);
        GoToPositionAndDie(thisPosition, duration, MergeComplite);        
    }
	
    /// <summary>
    /// Returns early if this cat is already merging, so a click after a drag cannot start a second
    /// merge.
    /// </summary>
    private void CatWantToFindPair(){ 
        if(isMergingCat)
            return;
        if(FindPairFunc == null)
            return;

        Cat pair = FindPairFunc(this);
        if(pair == null)            
            return;
        
        // Both colliders are disabled and both flags set before the tweens start, so neither cat
        // can be picked or touched mid-merge.
        pair.collider.enabled = false;
        collider.enabled = false;

        pair.isMergingCat = true;
        isMergingCat = true;

        Vector2 mergingPosition = (GetPosition + pair.GetPosition) / 2;

        // The duration grows with squared distance. For example, cats 2 apart with
        // ScaleFactorWithMultiply 1 give 4 / 10.7353735 × 0.5 ≈ 0.19 s.
        float duration = (GetPosition - pair.GetPosition).sqrMagnitude / (10.7353735f * actualCatInfo.ScaleFactorWithMultiply) * 0.5f;
        BlockPossibleToChangeRegion();
        if(MergeStartEvent != null)
            MergeStartEvent(this, mergingPosition);
        // Only this cat gets MergeComplite, so stats, sound and the unblock happen once per pair.
        pair.GoToPositionAndDie(mergingPosition, duration);        
        GoToPositionAndDie(mergingPosition, duration, MergeComplite );             
    }
	
    /// <summary>
    /// Hides without animation, so KillMeAction runs immediately and the zero time has no effect.
    /// </summary>
    public void KillMagnetedCat() {		
        PlayerData.PlayerResourcesData.RemoveCat( savesCatItem );
        HideCat(0f);              
    }
    
    public void KillCat() {		
        PlayerData.PlayerResourcesData.RemoveCat( savesCatItem );
        HideCat();        
    }

    /// <summary>
    /// Removes the saved item, then goes through KillCat, which removes it and hides the cat.
    /// </summary>
    public void Die() {
        PlayerData.PlayerResourcesData.RemoveCat( savesCatItem );
        KillCat();
    }
	
    /// <summary>
    /// The callback runs before KillCat, so merge events fire while the cat still holds its data.
    /// The cat is then hidden without animation.
    /// </summary>
    private void GoToPositionAndDie(Vector2 position, float time, Action callback = null) {
        PlayerData.PlayerResourcesData.RemoveCat( savesCatItem ); // mark as dirty 
		
        Sequence seq = DOTween.Sequence();
        seq.Append(myTransform.DOLocalMoveX(position.x, time ));
        seq.Join(myTransform.DOLocalMoveY(position.y, time ));
        seq.OnComplete(()=>{
            if(callback != null)
                callback();
            KillCat();
        });
    }
	
    /// <summary>
    /// Runs at the end of a merge or an evolve. It releases the block taken when that merge or
    /// evolve started.
    /// </summary>
    private void MergeComplite(){
        PlayerData.PlayerStatisticData.MergeCount++;
        PlayerData.PlayerStatisticData.HardMergeCount++;
        SoundController.Play2D( catAfterMergeSound );

        if(MergeEndEvent != null)
            MergeEndEvent();
        MergeEndEvent = null;

        UnblockPossibleToChangeRegion();
    }
    
    private void BlockPossibleToChangeRegion() {
        // The static counter is shared by all cats: the buttons open again when the last merge,
        // landing or teleport has ended.
        activeMergeProcess++;
        GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = false;
    }
    
    private void UnblockPossibleToChangeRegion() {
        activeMergeProcess--;            
        // For example, with two merges running the counter is 2. The first to end leaves 1, so the
        // buttons stay disabled until the second ends.
        GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = activeMergeProcess == 0;
    }

    /// <summary>
    /// catAI is null before ContinueInit has run on the shown region, and again after HideCat, so
    /// this fails then.
    /// </summary>
    public void PauseAI() {
        catAI.Pause();    
    }
}
