/*
 * A car customisation screen that shows one car at a time on a plinth with a mirrored copy beneath
 * it, lets the player cycle through cars and pick paint colours, roof decals and wheels, and buy
 * locked cars and options with coins, gems or an in-app purchase. Nested serializable button
 * classes hold each option's toggle and padlock objects and refresh them from PlayerData unlock
 * state and the car's saved CarData selection. Start, CycleCar and ResetPickers re-run those
 * button Starts for the current carId, then the Pick methods sync price labels and the shared
 * purchase buttons. The Pick methods record colorPicked, decalPicked and wheelPicked, which the
 * matching Purchase methods read, so a pick must precede its purchase. Coin and gem purchases all
 * go through CanAffordAndUnlock, which deducts currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarColourPickCars : MonoBehaviour
{
    [SerializeField]
    private CarResourceManager carManager;
    [SerializeField]
    private GameObject plynth;
    
    /// <summary>
    /// The loaded car under CarHolder; the reflection copy and plinth copy are parented under its
    /// first child, so destroying Car destroys them with it.
    /// </summary>
    private GameObject Car;
    /// <summary>
    /// A copy of Car flipped 180 degrees on Z and placed just below it; PickWheels loads wheels
    /// onto it too so the mirror matches the car.
    /// </summary>
    private GameObject reflectionCar;
    private GameObject Wheel;
    
    /// <summary>
    /// Index of the car currently shown; set from PlayerData.CarSelected at Start and changed by
    /// PickCar and the cycle methods.
    /// </summary>
    public int carId;

    [SerializeField]
    private GameObject carPadlock;
    [SerializeField]
    private GameObject carPurchaseButton;
    [SerializeField]
    private GameObject carPurchaseCoin;
    [SerializeField]
    private GameObject carPurchaseGem;
    [SerializeField]
    private GameObject carPurchaseCash;
    [SerializeField]
    private Text carPurchaseText;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text gemText;
    
    [SerializeField]
    private GameObject ColourPallete;
    [SerializeField]
    private Transform CarHolder;
    [SerializeField]
    private ColorPicker colorPick;
    /// <summary>
    /// PlayerCar component of the shown car; ResetPickers stops early when it is null.
    /// </summary>
    private PlayerCar playCar;

    [SerializeField]
    private GameObject colorPurchaseButton;
    [SerializeField]
    private GameObject decalPurchaseButton;
    [SerializeField]
    private GameObject wheelPurchaseButton;
    [SerializeField]
    private Text coloroPurchaseText;
    [SerializeField]
    private Text decalPurchaseText;
    [SerializeField]
    private Text wheelPurchaseText;

    /// <summary>
    /// Last colour index accepted by PickColour; PurchaseColor buys this index.
    /// </summary>
    private int colorPicked;
    /// <summary>
    /// Last decal index accepted by PickRoofDecal; PurchaseRoofDecal buys this index.
    /// </summary>
    private int decalPicked;
    /// <summary>
    /// Last wheel index accepted by PickWheels; PurchaseWheel buys this index.
    /// </summary>
    private int wheelPicked;

    [System.Serializable]
    class WheelButton
    {
        public Toggle WheelToggle;
        public GameObject Padlock;
        public GameObject PurchaseButton;

        /// <summary>
        /// Only refreshes the padlock and switches the toggle on when this wheel is the car's saved
        /// wheel; it never switches a toggle off.
        /// </summary>
        public void Start(int id, int carId)
        {
            CheckForUnlockedWheel(id, carId);
        }

        /// <summary>
        /// Also drives the shared wheel purchase button, so it is only called for the wheel just
        /// picked or bought.
        /// </summary>
        public void CheckForUnlockedWheel(int id, int carId, GameObject purchaseButton)
        {
            if (PlayerData.GetWheelUnlocked(id, carId))
            {
                Padlock.SetActive(false);
                purchaseButton.SetActive(false);
            }
            else
            {
                Padlock.SetActive(true);
                purchaseButton.SetActive(true);
            }

            if (id == CarData.GetDataForID(carId).GetWheel())
            {
                WheelToggle.isOn = true;
            }
        }

        public void CheckForUnlockedWheel(int id, int carId)
        {
            if (PlayerData.GetWheelUnlocked(id, carId))
            {
                Padlock.SetActive(false);
            }
            else
            {
                Padlock.SetActive(true);
            }

            if (id == CarData.GetDataForID(carId).GetWheel())
            {
                WheelToggle.isOn = true;
            }
        }
    }

    [System.Serializable]
    class DecalButton
    {
        public Toggle DecalToggle;
        public GameObject Padlock;
        public int CoinPrice;
        public int GemPrice;

        public void Start(int id, int carId)
        {
            // The toggle is switched on when the saved roof decal matches this index, and off when
            // the saved decal is -1; any other saved value leaves it as it was.
            if (id == CarData.GetDataForID(carId).GetRoofDecal())
            {
                DecalToggle.isOn = true;
            }
            else if (CarData.GetDataForID(carId).GetRoofDecal() == -1)
                DecalToggle.isOn = false;

            CheckForUnlockedDecal(id, carId);
        }

        public void CheckForUnlockedDecal(int id, int carId, GameObject purchaseButton)
        {
            // The unlock key is the index followed by the car id as text, e.g. decal 2 on car 13
            // gives "213".
            if (PlayerData.GetDecalUnlocked(id + string.Empty + carId))
            {
                Padlock.SetActive(false);
                purchaseButton.SetActive(false);
            }
            else
            {
                Padlock.SetActive(true);
                purchaseButton.SetActive(true);
            }
        }

        public void CheckForUnlockedDecal(int id, int carId)
        {
            if (PlayerData.GetDecalUnlocked(id + string.Empty + carId))
            {
                Padlock.SetActive(false);
            }
            else
            {
                Padlock.SetActive(true);
            }
        }
    }

    [System.Serializable]
    class ColourCircle
    {
        /// <summary>
        /// Prefix for PlayerData colour keys, e.g. circle 5 on car 3 gives "circleCol53".
        /// </summary>
        private const string circleName = "circleCol";

        public Toggle CircleToggle;
        public int CircleId;
        public Color CircleColour;
        public Image CircleSprite;
        public GameObject Padlock;
        public GameObject PurchaseButton;
        public GameObject RainbowCircle;

        public void Start(int id, int carId)
        {
            // Compares CircleId with the saved colour id, while the id parameter (the array index
            // from the caller) is what unlock checks use.
            if (CircleId == CarData.GetDataForID(carId).GetColorId())
            {
                CircleToggle.isOn = true;
            }

            // Copies the sprite colour into CircleColour, so ColourIt must run before Start for a
            // circle whose sprite colour is loaded from saved data.
            CircleColour = CircleSprite.color;
            CheckForUnlock(id, carId);
        }

        /// <summary>
        /// A circle with a padlock shows it while locked; a circle without one but with a
        /// RainbowCircle shows the rainbow instead.
        /// </summary>
        public void CheckForUnlock(int id, int carId)
        {
            if (PlayerData.GetColorUnlocked(id, carId))
            {
                if (Padlock != null)
                {
                    Padlock.SetActive(false);
                }

                if (RainbowCircle != null)
                {
                    RainbowCircle.SetActive(false);
                }
            }
            else
            {
                if (Padlock != null)
                {
                    Padlock.SetActive(true);
                }
                else if (RainbowCircle != null)
                    RainbowCircle.SetActive(true);
            }
        }

        /// <summary>
        /// When locked, a padlocked circle shows the shared buy button, while a rainbow circle
        /// hides it, since that circle is bought through PurchaseColorCustom.
        /// </summary>
        public void CheckForUnlock(int id, int carId, GameObject purchaseButton)
        {
            if (PlayerData.GetColorUnlocked(id, carId))
            {
                if (Padlock != null)
                {
                    Padlock.SetActive(false);
                }

                purchaseButton.SetActive(false);

                if (RainbowCircle != null)
                {
                    RainbowCircle.SetActive(false);
                }
            }
            else
            {
                if (Padlock != null)
                {
                    Padlock.SetActive(true);
                    purchaseButton.SetActive(true);
                }
                else
                {
                    purchaseButton.SetActive(false);
                    if (RainbowCircle != null)
                        RainbowCircle.SetActive(true);
                }
            }
        }

        /// <summary>
        /// With fromCarData the car's start colour is used; otherwise the colour saved under this
        /// circle's key, defaulting to white when none is saved.
        /// </summary>
        public void ColourIt(int carId, bool fromCarData = false)
        {
            if (!fromCarData)
            {
                CircleColour = PlayerData.GetColor(circleName + CircleId + carId, Color.white);
            }
            else
            {
                CircleColour = CarData.GetDataForID(carId).GetStartColor();
            }

            CircleSprite.color = CircleColour;
        }

        /// <summary>
        /// Saves first and then reloads through ColourIt, so the sprite shows the value read back
        /// from PlayerData.
        /// </summary>
        public void SetColour(Color col, int carId)
        {
            CircleColour = col;
            PlayerData.SaveColour(circleName + CircleId + carId, CircleColour);
            ColourIt(carId);
        }
    }

    [SerializeField]
    private WheelButton[] wheelButtons;
    [SerializeField]
    private DecalButton[] decals;
    [SerializeField]
    private ColourCircle[] colourCircles;

    /// <summary>
    /// Colours the circles before their Start runs, so Start captures the loaded colour and
    /// PickColour can read the saved colour's toggle.
    /// </summary>
    void Start()
    {
        carId = PlayerData.CarSelected;

        for (int i = 0; i < colourCircles.Length; i++)
        {
            // Only the first circle (the car's start colour) and the last circle (the player's
            // saved custom colour) are recoloured; the others keep the sprite colours set on the
            // objects.
            if (i == colourCircles.Length - 1 || i == 0)
            {
                colourCircles[i].ColourIt(carId, i == 0);
            }

            colourCircles[i].Start(i, carId);
        }

        for (int i = 0; i < decals.Length; i++)
        {
            decals[i].Start(i, carId);
        }

        for (int i = 0; i < wheelButtons.Length; i++)
        {
            wheelButtons[i].Start(i, carId);
        }

        DecalManager.Instance.SetDecalButtonText(carId);
        WheelManager.Instance.SetWheelButtonText(carId);
        ColorManager.Instance.SetColorButtonText(carId);
        // PickColour acts only if that circle's toggle is on, which the circle Start calls above
        // have just set for the saved colour id.
        PickColour(CarData.GetDataForID(carId).GetColorId());

        // The colour palette is shown only when the saved colour is the last, custom circle.
        if (CarData.GetDataForID(carId).GetColorId() == colourCircles.Length - 1)
        {
            ColourPallete.SetActive(true);
        }
        else
        {
            ColourPallete.SetActive(false);
        }
    }
    /// <summary>
    /// Car id remembered for the in-app Bought callback, because carId can change while a purchase
    /// is pending.
    /// </summary>
    private int carIdBought;

    /// <summary>
    /// Destroying Car also removes the reflection and plinth copies parented under it before
    /// PickCar builds new ones for the selected car.
    /// </summary>
    public void ResetPickers()
    {
        if (Car != null)
        {
            Destroy(Car);
        }

        carId = PlayerData.CarSelected;
        PickCar(PlayerData.CarSelected, CarData.GetDataForID(PlayerData.CarSelected).GetWheel());
        if (playCar == null)
        {
            return;
        }

        for (int i = 0; i < decals.Length; i++)
        {
            decals[i].Start(i, carId);
        }

        for (int i = 0; i < wheelButtons.Length; i++)
        {
            wheelButtons[i].Start(i, carId);
        }

        // Runs before the Pick calls so circle toggles and colours belong to this car when
        // PickColour reads them, and again afterwards so the colour state is applied last.
        ResetCarColorData();

        PickColour(CarData.GetDataForID(PlayerData.CarSelected).GetColorId());
        // A saved roof decal of -1 falls outside PickRoofDecal's range check, so the call does
        // nothing in that case.
        PickRoofDecal(CarData.GetDataForID(PlayerData.CarSelected).GetRoofDecal());
        PickWheels(CarData.GetDataForID(PlayerData.CarSelected).GetWheel());

        ResetCarColorData();
    }

    /// <summary>
    /// Loads the car with the given wheel, builds the reflection and plinth, hooks up rotation and
    /// painting, loads saved decals, then sets the lock state and price label.
    /// </summary>
    public void PickCar(int carId, int wheelId)
    {
        this.carId = carId;

        Car = CarLoader.Instance.LoadCarWithWheels(carId, wheelId);
        if (Car != null)
        {
            Car.transform.parent = CarHolder;
            Car.transform.localScale = Vector3.one;
            Car.transform.localPosition = Vector3.zero;
        }

        // Unity's Destroy is deferred to the end of the frame, so the copy made below still
        // carries these colliders, which is why they are removed again from the copy.
        BoxCollider[] cols = Car.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider col in cols)
        {
            Destroy(col);
        }

        CarLoader.Instance.LoadDecals(Car.GetComponent<PlayerCar>(), -1, -1, -1, -1);

        // The copy is parented under the car's first child with a 180 degree Z roll and a fixed
        // downward offset, so it turns with the car.
        reflectionCar = Instantiate(Car);
        reflectionCar.transform.parent = Car.transform.GetChild(0);
        reflectionCar.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        reflectionCar.transform.localScale = Vector3.one;
        reflectionCar.transform.localPosition = new Vector3(0, -0.4f, 0);

        cols = reflectionCar.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider col in cols)
        {
            Destroy(col);
        }

        // The plinth copy sits under the same child at a fixed offset, so it also turns with the
        // car.
        GameObject plinthCopy = Instantiate(plynth);
        plinthCopy.transform.parent = Car.transform.GetChild(0);
        plinthCopy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        plinthCopy.transform.localScale = Vector3.one;
        plinthCopy.transform.localPosition = new Vector3(0, -1.663f,0);

        // DragRotate is looked up on the car's parents; Y rotation drives the first child
        // (carrying reflection and plinth) and X rotation drives the car root.
        DragRotate drag = Car.GetComponentInParent<DragRotate>();
        drag.YRotObject = Car.transform.GetChild(0).gameObject;
        drag.XRotObject = Car.transform.gameObject;
        drag.Reset();

        playCar = Car.GetComponent<PlayerCar>();
        // The colour picker writes straight into this car's paint material, so picker changes show
        // on the model.
        colorPick.MatToChange = playCar.PaintMat;
        Car.GetComponent<Car>().PaintMat.SetFloat("_FakeSunIntensity", 1);

        Debug.Log("LOAD ONE");
        CarLoader.Instance.LoadRoofDecal(playCar, CarData.GetDataForID(carId).GetRoofDecal());
        CarLoader.Instance.LoadBonnetDecal(playCar, CarData.GetDataForID(carId).GetBonnetDecal());

        // Car 0 is marked unlocked whenever it is picked.
        if (carId == 0)
            PlayerData.SetCarUnlocked(0);

        // Only an unlocked car becomes PlayerData.CarSelected; a locked car is shown but the saved
        // selection stays unchanged.
        if (PlayerData.GetCarUnlocked(carId))
        {
            carPadlock.SetActive(false);
            carPurchaseButton.SetActive(false);

            PlayerData.CarSelected = carId;
        }
        else
        {
            carPadlock.SetActive(true);
            carPurchaseButton.SetActive(true);

            // The price label is set to x 39 by default and moved to x 0 only for the "Info" case.
            Vector3 pos = carPurchaseText.transform.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 39;
            carPurchaseText.transform.GetComponent<RectTransform>().anchoredPosition = pos;

            // Label choice: a resource-pack in-app car shows "Info" with no currency icon, another
            // in-app car shows its store price with the cash icon, a car with a coin price shows
            // coins, and otherwise the gem price shows, e.g. CoinPrice 0 and GemPrice 50 gives
            // "50" with the gem icon.
            if (CarData.GetDataForID(carId).IsInapp)
            {
                if (CarData.GetDataForID(carId).FromResourcePack)
                {
                    carPurchaseText.text = "Info";

                    pos = carPurchaseText.transform.GetComponent<RectTransform>().anchoredPosition;
                    pos.x = 0;
                    carPurchaseText.transform.GetComponent<RectTransform>().anchoredPosition = pos;
                    
                    carPurchaseCoin.SetActive(false);
                    carPurchaseGem.SetActive(false);
                    carPurchaseCash.SetActive(false);
                }
                else
                {
                    carPurchaseText.text = AVAppConstants.InAppPurchases[CarData.GetDataForID(carId).InAppLocation].Price;

                    carPurchaseCoin.SetActive(false);
                    carPurchaseGem.SetActive(false);
                    carPurchaseCash.SetActive(true);
                }
            }
            else if (CarData.GetDataForID(carId).CoinPrice > 0)
            {
                carPurchaseText.text = CarData.GetDataForID(carId).CoinPrice.ToString("N0");

                carPurchaseGem.SetActive(false);
                carPurchaseCoin.SetActive(true);
                carPurchaseCash.SetActive(false);
            }
            else
            {
                carPurchaseText.text = CarData.GetDataForID(carId).GemPrice.ToString("N0");

                carPurchaseGem.SetActive(true);
                carPurchaseCoin.SetActive(false);
                carPurchaseCash.SetActive(false);
            }
        }

        // Overrides the zero position set after loading, so the car sits at this final offset.
        Car.transform.localPosition = new Vector3(0, -0.6f, 0);
    }

    /// <summary>
    /// In-app purchase callback; it uses carIdBought rather than carId so it unlocks the car that
    /// was bought.
    /// </summary>
    public void Bought()
    {
        CarData.GetDataForID(carIdBought).UnlockAndSelect();

        if (PlayerData.GetCarUnlocked(carIdBought))
        {
            carPadlock.SetActive(false);
            carPurchaseButton.SetActive(false);
        }
        else
        {
            carPadlock.SetActive(true);
            carPurchaseButton.SetActive(true);
        }
    }

    /// <summary>
    /// In-app cars wait for OnBought to call Bought; coin and gem cars are unlocked and selected at
    /// once if CanAffordAndUnlock succeeds.
    /// </summary>
    public void UnlockCar()
    {
        if (CarData.GetDataForID(carId).IsInapp)
        {
            if (CarData.GetDataForID(carId).FromResourcePack)
            {
                // For a resource-pack car only the popup is shown and the handler subscribed; no
                // purchase is requested here.
                MenuManager.Instance.ShowMenu("ResourcePackPopup", false);

                carIdBought = carId;
                AVAppConstants.InAppPurchases[CarData.GetDataForID(carId).InAppLocation].OnBought += Bought;
            }
            else
            {
                carIdBought = carId;
                AVAppConstants.InAppPurchases[CarData.GetDataForID(carId).InAppLocation].OnBought += Bought;
                AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[CarData.GetDataForID(carId).InAppLocation]);
            }
        }
        else if (CanAffordAndUnlock(CarData.GetDataForID(carId).CoinPrice, CarData.GetDataForID(carId).GemPrice))
        {
            GameAudioController.PlaySound(GameAudioController.Instance.CarPurchase);

            CarData.GetDataForID(carId).UnlockAndSelect();

            GoogleAnalytics.Instance.LogEvent("Purchase", "Car", carId.ToString(), 0);

            if (PlayerData.GetCarUnlocked(carId))
            {
                carPadlock.SetActive(false);
                carPurchaseButton.SetActive(false);
            }
            else
            {
                carPadlock.SetActive(true);
                carPurchaseButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts only when this circle's toggle is on, so a toggle being switched off does nothing; a
    /// coin price above zero is shown, otherwise the gem price.
    /// </summary>
    public void PickColour(int id)
    {
        if (colourCircles[id].CircleToggle.isOn)
        {
            colorPicked = id;

            int price = ColorManager.Instance.GetDataForID(id).GetCoinPrice(carId);
            if (price > 0)
            {
                coloroPurchaseText.text = price.ToString("N0");
            }
            else
            {
                coloroPurchaseText.text = ColorManager.Instance.GetDataForID(id).GetGemPrice(carId).ToString("N0");
            }

            colourCircles[id].CheckForUnlock(id, carId, colorPurchaseButton);

            // Sends the circle colour to the picker, which PickCar bound to this car's paint
            // material.
            colorPick.ForceColour(colourCircles[id].CircleColour);

            // A locked colour can be previewed, but it is stored on the car only once unlocked.
            if (PlayerData.GetColorUnlocked(id, carId))
            {
                CarData.GetDataForID(carId).SetColor(id, colourCircles[id].CircleColour);
            }

            if (id == colourCircles.Length - 1)
            {
                ColourPallete.SetActive(true);
            }
            else
            {
                ColourPallete.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the last, custom circle is saved, and only while its toggle is on; the loop acts on no
    /// other index.
    /// </summary>
    public void SaveColour()
    {
        for (int i = 0; i < colourCircles.Length; i++)
        {
            if (colourCircles[i].CircleToggle.isOn && i == colourCircles.Length - 1)
            {
                colourCircles[i].SetColour(colorPick.GetColour(), carId);
            }
        }
    }

    /// <summary>
    /// Acts only for the wheel whose toggle is on; the coin price is shown when above zero,
    /// otherwise the gem price.
    /// </summary>
    public void PickWheels(int id)
    {
        if (wheelButtons[id].WheelToggle.isOn)
        {
            int price = WheelManager.Instance.GetDataForID(id).GetCoinPrice(carId);
            if (price > 0)
            {
                wheelPurchaseText.text = price.ToString("N0");
            }
            else
            {
                wheelPurchaseText.text = WheelManager.Instance.GetDataForID(id).GetGemPrice(carId).ToString("N0");
            }

            // Unlock is judged from the padlock object that Start set, not from PlayerData; a
            // locked wheel is still attached to both cars for preview but not saved.
            if (wheelButtons[id].WheelToggle.isOn && !wheelButtons[id].Padlock.activeInHierarchy)
            {
                CarData.GetDataForID(carId).SetWheel(id);
            }

            CarLoader.Instance.LoadAndAttachWheels(playCar, id);
            CarLoader.Instance.LoadAndAttachWheels(reflectionCar.GetComponent<PlayerCar>(), id);

            wheelButtons[id].CheckForUnlockedWheel(id, carId, wheelPurchaseButton);

            wheelPicked = id;
        }
    }

    /// <summary>
    /// Any index outside the decal array, including -1, returns at once without changing anything.
    /// </summary>
    public void PickRoofDecal(int id)
    {
        if (id < 0 || id >= decals.Length)
        {
            return;
        }

        decalPicked = id;

        decals[id].CheckForUnlockedDecal(id, carId, decalPurchaseButton);
        int price = DecalManager.Instance.GetDataForID(id).GetCoinPrice(carId);
        if (price > 0)
        {
            decalPurchaseText.text = price.ToString("N0");
        }
        else
        {
            decalPurchaseText.text = DecalManager.Instance.GetDataForID(id).GetGemPrice(carId).ToString("N0");
        }

        // If no decal toggle is on, the roof decal is removed, -1 is saved and the buy button
        // hidden; e.g. switching off the only active toggle clears the roof.
        bool anyDecalOn = false;
        for (int i = 0; i < decals.Length; i++)
        {
            if (decals[i].DecalToggle.isOn)
            {
                anyDecalOn = true;
            }
        }

        if (anyDecalOn)
        {
            // When another toggle is on but this one is not, nothing is loaded or saved.
            if (decals[id].DecalToggle.isOn)
            {
                if (decals[id].DecalToggle.isOn && !decals[id].Padlock.activeInHierarchy)
                {
                    
                    CarData.GetDataForID(carId).SetRoofDecal(id);
                }
                CarLoader.Instance.LoadRoofDecal(playCar, id);
            }
        }
        else
        {
            CarLoader.Instance.LoadRoofDecal(playCar, -1);

            CarData.GetDataForID(carId).SetRoofDecal(-1);

            decalPurchaseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Purchases need the car itself unlocked; on success the wheel is unlocked, its padlock and
    /// the shared button refreshed, its toggle switched on and the wheel saved on the car.
    /// </summary>
    public void PurchaseWheel()
    {
        if (PlayerData.GetCarUnlocked(carId))
        {
            if (CanAffordAndUnlock(WheelManager.Instance.GetDataForID(wheelPicked).GetCoinPrice(carId),
            WheelManager.Instance.GetDataForID(wheelPicked).GetGemPrice(carId)))
            {
                GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carId + " Wheel " + wheelPicked, 0);

                GameAudioController.PlaySound(GameAudioController.Instance.CarPurchase);

                PlayerData.SetWheelUnlocked(wheelPicked, carId);
                wheelButtons[wheelPicked].CheckForUnlockedWheel(wheelPicked, carId, wheelPurchaseButton);

                wheelButtons[wheelPicked].WheelToggle.isOn = true;
                CarData.GetDataForID(carId).SetWheel(wheelPicked);
            }
        }
    }

    /// <summary>
    /// Same flow as PurchaseWheel, using the concatenated decal key and the last picked decal.
    /// </summary>
    public void PurchaseRoofDecal()
    {
        if (PlayerData.GetCarUnlocked(carId))
        {
            if (CanAffordAndUnlock(DecalManager.Instance.GetDataForID(decalPicked).GetCoinPrice(carId),
            DecalManager.Instance.GetDataForID(decalPicked).GetGemPrice(carId)))
            {
                GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carId + " Decal " + decalPicked, 0);

                GameAudioController.PlaySound(GameAudioController.Instance.UpgradePaintDecal);

                PlayerData.SetDecalUnlocked(decalPicked + string.Empty + carId);
                decals[decalPicked].CheckForUnlockedDecal(decalPicked, carId, decalPurchaseButton);

                decals[decalPicked].DecalToggle.isOn = true;
                CarData.GetDataForID(carId).SetRoofDecal(decalPicked);
            }
        }
    }

    /// <summary>
    /// Same flow as PurchaseWheel for the last picked colour; the circle's current colour is stored
    /// on the car.
    /// </summary>
    public void PurchaseColor()
    {
        if (PlayerData.GetCarUnlocked(carId))
        {
            if (CanAffordAndUnlock(ColorManager.Instance.GetDataForID(colorPicked).GetCoinPrice(carId),
            ColorManager.Instance.GetDataForID(colorPicked).GetGemPrice(carId)))
            {
                GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carId + " Colour " + colorPicked, 0);

                GameAudioController.PlaySound(GameAudioController.Instance.UpgradePaintDecal);

                PlayerData.SetColorUnlocked(colorPicked, carId);
                colourCircles[colorPicked].CheckForUnlock(colorPicked, carId, colorPurchaseButton);

                colourCircles[colorPicked].CircleToggle.isOn = true;
                CarData.GetDataForID(carId).SetColor(colorPicked, colourCircles[colorPicked].CircleColour);
                Debug.Log("BUY COLOUR");
            }
        }
    }
    /// <summary>
    /// SaveColour runs first so the picker's custom colour is written to the last circle before
    /// that circle's colour is stored on the car.
    /// </summary>
    public void PurchaseColorCustom(int id)
    {
        if (PlayerData.GetCarUnlocked(carId))
        {
            if (CanAffordAndUnlock(ColorManager.Instance.GetDataForID(id).GetCoinPrice(carId),
            ColorManager.Instance.GetDataForID(id).GetGemPrice(carId)))
            {
                GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carId + " Custom Colour ", 0);

                GameAudioController.PlaySound(GameAudioController.Instance.UpgradePaintDecal);

                SaveColour();

                PlayerData.SetColorUnlocked(id, carId);
                colourCircles[id].CheckForUnlock(id, carId, colorPurchaseButton);

                colourCircles[id].CircleToggle.isOn = true;
                colourCircles[id].RainbowCircle.SetActive(false);
                CarData.GetDataForID(carId).SetColor(id, colourCircles[id].CircleColour);
                Debug.Log("BUY COLOUR");
            }
        }
    }

    /// <summary>
    /// The car count is the number of CarPos enum names; the last car wraps to 0, e.g. with 5 names
    /// carId 4 becomes 0.
    /// </summary>
    public void CycleRight()
    {
        Destroy(Car);

        if (carId == System.Enum.GetNames(typeof(CarResourcePaths.CarPos)).Length - 1)
        {
            carId = 0;
        }
        else
        {
            carId = Mathf.Min(carId + 1, System.Enum.GetNames(typeof(CarResourcePaths.CarPos)).Length - 1);
        }

        CycleCar();
    }

    /// <summary>
    /// Car 0 wraps to the last car; otherwise carId steps down by one.
    /// </summary>
    public void CycleLeft()
    {
        Destroy(Car);

        if (carId == 0)
        {
            carId = System.Enum.GetNames(typeof(CarResourcePaths.CarPos)).Length - 1;
        }
        else
        {
            carId = Mathf.Max(carId - 1, 0);
        }

        CycleCar();
    }

    /// <summary>
    /// Unlike ResetPickers, this reloads colour data but does not call PickRoofDecal or PickWheels.
    /// </summary>
    public void CycleCar()
    {
        PickCar(carId, CarData.GetDataForID(carId).GetWheel());

        DecalManager.Instance.SetDecalButtonText(carId);
        WheelManager.Instance.SetWheelButtonText(carId);
        ColorManager.Instance.SetColorButtonText(carId);

        for (int i = 0; i < decals.Length; i++)
        {
            decals[i].Start(i, carId);
        }

        for (int i = 0; i < wheelButtons.Length; i++)
        {
            wheelButtons[i].Start(i, carId);
        }

        ResetCarColorData();
    }

    /// <summary>
    /// Repeats Start's colour setup for the current carId: recolour the first and last circles, run
    /// each circle's Start, then pick the saved colour.
    /// </summary>
    public void ResetCarColorData()
    {
        for (int i = 0; i < colourCircles.Length; i++)
        {
            if (i == colourCircles.Length - 1 || i == 0)
            {
                colourCircles[i].ColourIt(carId, i == 0);
            }

            colourCircles[i].Start(i, carId);
        }

        PickColour(CarData.GetDataForID(carId).GetColorId());

        if (CarData.GetDataForID(carId).GetColorId() == colourCircles.Length - 1)
        {
            ColourPallete.SetActive(true);
        }
        else
        {
            ColourPallete.SetActive(false);
        }
    }

    /// <summary>
    /// Reports the bounds without wrapping, while CycleLeft and CycleRight wrap.
    /// </summary>
    public bool CanCycleLeft()
    {
        return carId > 0;
    }

    public bool CanCycleRight()
    {
        return carId < System.Enum.GetNames(typeof(CarResourcePaths.CarPos)).Length - 1;
    }

    /// <summary>
    /// Deducts only when both balances cover their costs, e.g. 1000 coins and 5 gems with costs 800
    /// and 0 leave 200 and 5; costs of 800 and 10 deduct nothing and open the popup with both
    /// costs.
    /// </summary>
    public bool CanAffordAndUnlock(int goldCost, int gemCost)
    {
        if (PlayerData.Coins >= goldCost && PlayerData.Gems >= gemCost)
        {
            PlayerData.Coins -= goldCost;
            PlayerData.Gems -= gemCost;
            coinText.text = PlayerData.Coins.ToString("N0");
            gemText.text = PlayerData.Gems.ToString("N0");

            return true;
        }

        IAPPopup.ShowPopup(goldCost, gemCost, false);
        return false;
    }
}
