/*
 * Shows the player's hidden-object collection one room at a time: the room's character, its items
 * in two rows and a bronze, silver or gold badge. Init builds the room list once, and Show and the
 * arrow handlers pick an index into it. For that index, ClearItems destroys the old items and
 * InitContent rebuilds them from configuration and user state. Opening for a just-found item that
 * completes the room starts a coroutine that replays every item and flies the new badge to the
 * character.
 */
using strange.extensions.mediation.impl;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class CollectionsPopupView : View
{
    public enum Badge
    {
        None,
        Bronze,
        Silver,
        Gold
    }

    /// <summary>
    /// Both events start with an empty handler, so they can be raised when nothing has subscribed.
    /// </summary>
    public event System.Action onClose = () => {};
    public event System.Action onCollectionCompleted = () => {};

    public Toggle bronzeBadge;
    public GameObject bronzeAnimation;
    public Toggle silverBadge;
    public GameObject silverAnimation;
    public Toggle goldBadge;
    public GameObject goldAnimation;
    public GameObject silverFrame;
    public GameObject goldFrame;
    public GameObject row1;
    public GameObject row2;
    public SkeletonGraphic staffGuy;
    public GameObject content;
    public GameObject main;
    public GameObject levelUpCharacterShine;
    public List<SpecialCharacterContainer> specialCharacters;
    int _currentRoomIndex;
    List<string> _rooms  = new List<string>();

    [Inject]
    public UserState userState { get; set; }

    [Inject]
    public Configuration configuration { get; set; }

    [Inject]
    public HiddenObjects hiddenObjects { get; set; }

    [Inject]
    public Localization localization { get; set; }

    public void Init() 
    {
        content.SetActive(false);
        Dictionary<string, RoomData> rooms = configuration.hiddenObject.rooms;

        // Keeps only collection rooms that also exist in the room table and are unlocked; the
        // mediator calls Init once, when it registers.
        foreach (string roomId in configuration.hiddenObject.collections.Keys)
        {
            if (rooms.ContainsKey(roomId) && rooms[roomId].unlocked)
            {
                _rooms.Add(roomId);
            }
        }
    }
    
    // highlightItem is true, when opened as a result of finding a hidden object
    public void Show(bool highlightItem = false) 
    {
        content.SetActive(true);
        staffGuy.Skeleton.flipX = true;
		ClearItems();
        _currentRoomIndex = 0;

        if (highlightItem)
        {
            // Opens on the found item's room and passes its id, so InitContent can highlight it
            // and check whether it completed the collection.
            _currentRoomIndex = _rooms.IndexOf(hiddenObjects.currentItem.roomId);
            InitContent(hiddenObjects.currentItem.id);
        }
        else
        {
            // A plain open starts on the first room in the list.
            _currentRoomIndex = 0;
            InitContent(string.Empty);
        }
    }

    public void OnArrowLeft()
    {
        Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
        _currentRoomIndex--;
        // Wraps from the first room to the last: with 4 rooms, index 0 becomes -1 and then 3.
        _currentRoomIndex = _currentRoomIndex == -1 ? _rooms.Count - 1 : _currentRoomIndex;
        AnimateAndUpdate(false);
    }


    public void OnArrowRight()
    {
        Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
        _currentRoomIndex++;
        // Wraps from the last room to the first: with 4 rooms, index 3 becomes 4, and 4 % 4 is 0.
        _currentRoomIndex = _currentRoomIndex % _rooms.Count;
        AnimateAndUpdate(true);
    }

    // event connected in button
    public void OnClose()
    {
        Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
        content.SetActive(false);   
        // Stops a running completion coroutine so it does not go on rebuilding items while the
        // popup is hidden.
        this.StopAllCoroutines();
        onClose();
    }

    private void AnimateAndUpdate(bool animateToRightSide)
    {
        // Cancels any completion coroutine before the room changes, since that coroutine works on
        // the current index.
        StopAllCoroutines();
        staffGuy.AnimationState.SetAnimation(0, "blink", false);
        ShowIdleAnimation();

        // Going right, main slides to x = 2000, jumps to -2000 while the next room is built off
        // screen, and after 0.1 s slides back to 0; going left mirrors this.
        int direction = animateToRightSide ? 1 : -1;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(
            main.transform.DOLocalMoveX(2000 * direction, 0.3f).SetEase(Ease.InCubic))
            .AppendCallback(() => 
            {
                main.transform.localPosition = new Vector3(-2000 * direction, 0, 0);
                ClearItems();
                // No highlight id is passed, so browsing never triggers the completion animation,
                // only SetBadge.
                InitContent();
            })
            .AppendInterval(0.1f)
            .AppendCallback(() =>
            {
                main.transform.DOLocalMoveX(0f, 0.3f).SetEase(Ease.OutCubic);
            });
    }

    private void ClearItems()
    {
        List<CollectionItem> items = new List<CollectionItem>();
        items.AddRange(row1.GetComponentsInChildren<CollectionItem>());
        items.AddRange(row2.GetComponentsInChildren<CollectionItem>());
        
        foreach (CollectionItem item in items)
        {
            Destroy(item.gameObject);
        }
    }

	private void InitContent(string highlightItem = "")
	{
        // Set up room
        string roomId = _rooms[_currentRoomIndex];
        SetupCharacterSkin(roomId);
        ShowIdleAnimation();
        levelUpCharacterShine.SetActive(false);

        // Set up hidden object items
        List<string> itemList = configuration.hiddenObject.collections[roomId];
        // Counts the items the user has collected in this room; an earned badge together with zero
        // collected items is what isCollectionComplete treats as a finished room.
        int activeItems = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            bool isActive = IsItemActive(itemList[i], roomId);
            GameObject item = SetupItem(itemList[i], isActive);
            if (itemList[i] == highlightItem)
            {
                staffGuy.AnimationState.SetAnimation(0, "cheer", false);
                item.GetComponent<CollectionItem>().Highlight();
            }

            // The first three items go to row1 and the rest to row2; with 5 items, indices 0 to 2
            // fill row1 and 3 to 4 fill row2.
            item.transform.SetParent(i < 3 ? row1.transform : row2.transform);

            if (isActive)
            {
                activeItems++;
            }
        }

        // Set up badge
        int badgeState = userState.GetCollectionUpgradeLevel(roomId);
        // The completion sequence plays only when the popup is opened for a found item; otherwise
        // the badge toggles are just set from the stored level.
        if (isCollectionComplete(badgeState, activeItems) && highlightItem != string.Empty)
        {
            Singleton.Get<AudioService>().PlayEffect(AudioId.UICollectionComplete);
            CollectionCompleteAnimation();
            onCollectionCompleted();
        }
        else
        {
            SetBadge(badgeState);
        }
	}

    private void SetupCharacterSkin(string roomId)
    {
        string character = configuration.hiddenObject.rooms[roomId].characterSkin;

        // With exactly one matching special character, the room shows only that object and hides
        // the staff character; otherwise every special object is hidden and the staff character is
        // dressed.
        List<SpecialCharacterContainer> special = specialCharacters.FindAll(obj => obj.id == roomId);
        if(special.Count == 1)
        {
            staffGuy.gameObject.SetActive(false);
            foreach (var obj in specialCharacters)
            {
                obj.gameObject.SetActive(obj.id == roomId);
            }
        }
        else
        {
            specialCharacters.ForEach(obj => obj.gameObject.SetActive(false));

            staffGuy.gameObject.SetActive(true);
            CharacterHelmetId helmetId = CharacterHelmetId.Default;
            List<UserState.Collection> finds = userState.collections.FindAll(obj => obj.id == roomId);
            // The helmet comes from the user's collection for this room only when exactly one
            // entry matches; otherwise Default is kept.
            if(finds.Count == 1)
            {
                helmetId = finds[0].GetHelmetId();
            }
            staffGuy.Initialize(true);

            Skeleton characterSkeleton = staffGuy.Skeleton;
            SpineSkineUtils.SetStaffSkin(characterSkeleton, new CharacterSkinData { 
                character = character, 
                uniform = localization.uniformId,
                helmet = helmetId
            });                
            // Resets the skeleton to its setup pose after the skin change, then reapplies the
            // current animation state to it.
            characterSkeleton.SetToSetupPose();
            staffGuy.AnimationState.Apply(characterSkeleton);
        }
    }

    private GameObject SetupItem(string id, bool isActive)
    {
        GameObject item = Instantiate(Resources.Load("Prefabs/CollectionItem")) as GameObject;
        item.GetComponent<CollectionItem>().SetItem(id);
        item.GetComponent<CollectionItem>().IsActive = isActive;

        if (configuration.hiddenObject.items[id].size == HiddenObjectSizeId.Large)
        {
            item.GetComponent<CollectionItem>().background.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);      
        }

        return item;
    }

    private bool isCollectionComplete(int badgeState, int activeItems)
    {
        // True when the stored level is above None and no item in the room is marked collected;
        // for level 2 (Silver) with 0 collected items it returns true.
        return (Badge)badgeState > Badge.None && activeItems == 0;
    }

    private void SetBadge(int badgeState)
    {
        // Badges cascade downward. Gold turns on all three toggles and both frames. Silver turns
        // on the silver and bronze toggles and the silver frame. Bronze turns on only its toggle,
        // and None leaves everything off.
        goldBadge.isOn = (Badge)badgeState == Badge.Gold;
        goldFrame.SetActive(goldBadge.isOn);
        silverBadge.isOn = goldBadge.isOn || (Badge)badgeState == Badge.Silver;        
        silverFrame.SetActive(silverBadge.isOn);
        bronzeBadge.isOn = silverBadge.isOn || (Badge)badgeState == Badge.Bronze;  
    }

   bool IsItemActive(string itemId, string roomId)
    {
        // Uses the first collection whose id matches the room; a room with no collection entry
        // counts every item as not collected.
        foreach (UserState.Collection collection in userState.collections)
        {
            if (collection.id == roomId)
            {
               return collection.collectedItems.Contains(itemId);
            }
        }
        return false;
    }

    private void ShowIdleAnimation()
    {
        // Queues a looping blink whose Complete handler may queue a one-off idle; the idle's own
        // Complete handler queues the blink again, so the idle cycle never ends.
        staffGuy.AnimationState.AddAnimation(0 , "blink", true, 0).Complete +=       
            delegate (TrackEntry a){SecondIdleAnimation();};
    }

    private void SecondIdleAnimation()
    {
        // Range(0,10) on ints returns 0 to 9, so only 8 or 9 pass: a 2 in 10 chance per blink
        // completion.
        if (UnityEngine.Random.Range(0,10) > 7)
        {
            staffGuy.AnimationState.AddAnimation(0, "idle", false, 0f).Complete +=       
                delegate (TrackEntry a){ShowIdleAnimation();};
        }
    }

    private void CollectionCompleteAnimation()
    {
        this.StartCoroutine(HighlightAllItems());
    }
    
    IEnumerator HighlightAllItems()
    {
        // Rebuilds every item of the room as collected, whatever the user's collected list holds.
        ClearItems();
        string roomId = _rooms[_currentRoomIndex];
        int badgeState = userState.GetCollectionUpgradeLevel(roomId);
        
        GameObject targetBadgeImage = null;
        Toggle targetBadge = null;
        
        // The caller reaches this only with a level above None; for Silver and Gold the lower
        // badges are switched on here before the target badge animates.
        switch((Badge)badgeState)
        {
            case Badge.Bronze:
                targetBadgeImage = bronzeAnimation;
                targetBadge =  bronzeBadge;
            break;

            case Badge.Silver:
                targetBadgeImage = silverAnimation;
                targetBadge =  silverBadge;
                bronzeBadge.isOn = true;
            break;

            case Badge.Gold:
                targetBadgeImage = goldAnimation;
                targetBadge =  goldBadge;
                bronzeBadge.isOn = true;
                silverBadge.isOn = true;
            break;
        }
        
        // set up hidden object items
        List<string> roomItems = configuration.hiddenObject.collections[roomId];
        List<CollectionItem> collectionItems = new List<CollectionItem>();
        for (int i = 0; i < roomItems.Count; i++)
        {
            GameObject item = SetupItem(roomItems[i], true);            
            item.transform.SetParent(i < 3 ? row1.transform : row2.transform);
            collectionItems.Add(item.GetComponent<CollectionItem>());
        }

        // set all items to highlight
        foreach (CollectionItem collectionItem in collectionItems)
        {
            collectionItem.Bounce();
            // Bounces the items one at a time, 0.2 s apart; with 5 items that takes 1 s, then 0.5
            // s more before the badge moves.
            yield return new WaitForSeconds(.2f);
        }

        yield return new WaitForSeconds(.5f);

        // update badges
        targetBadge.isOn = true;
        
        Vector3 originalPosition = targetBadgeImage.transform.position;
        Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 staffGuyCenter = new Vector3(staffGuy.transform.position.x, staffGuy.transform.position.y +300.0f, 0);
        
        Sequence mySequence = DOTween.Sequence();

        // The badge fades in at screen center at 1.5 scale over 1 s, then flies to the character
        // while shrinking to 0.5 over 0.5 s. The character then plays its new-helmet animation and
        // the badge returns to its stored place and size. After 3.5 s more the shine turns on.
        mySequence.AppendCallback(() =>
            {
                targetBadgeImage.transform.position = screenCenter;
                targetBadgeImage.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
            })
            .Append (targetBadgeImage.GetComponent<Image>().DOFade(0.0f, 1.0f).From())
            .Append(targetBadgeImage.transform.DOMove(staffGuyCenter, 0.5f))
            .Join (targetBadgeImage.transform.DOScale(0.5f, 0.5f))
            .AppendCallback(() =>
            {
                staffGuy.AnimationState.SetAnimation(0, "helmet-new", false);
                staffGuy.AnimationState.AddAnimation(0, "popup-level-up", true, 0f);
                targetBadgeImage.transform.position = originalPosition;
                targetBadgeImage.transform.localScale = Vector3.one;
                SetBadge(badgeState);
            })
            .AppendInterval (3.5f)
            .AppendCallback(() =>
            {
                levelUpCharacterShine.SetActive(true);
            });
    }
}
