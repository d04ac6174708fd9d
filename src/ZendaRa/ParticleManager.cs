/*
 * Plays a particle effect of a given type and a matching sound, returning the spawned object. At
 * Start it builds a type-to-data lookup from the shared particle table. Each request then either
 * instantiates a fresh copy of the effect prefab or takes one from the resource pool, depending on
 * a per-type flag, and then picks a ToneType in a large switch. Other code reaches the component
 * through the static Instance, which Awake sets and OnDestroy clears. The lookup is filled only in
 * Start, so PlayEffect must not run before this component's Start has completed, even though
 * Instance is already set by then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
	/// <summary>
	/// Unity refuses a second ParticleManager on the same GameObject, but nothing stops copies on
	/// different GameObjects; then Instance points at whichever one ran Awake last. The empty menu
	/// path keeps the component out of the Add Component menu.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("")]
	public class ParticleManager : MonoBehaviour
	{
		/// <summary>
		/// Holds whichever ParticleManager ran Awake most recently. It is null before any has
		/// awoken and after any instance is destroyed, so callers that may run at those times must
		/// expect null.
		/// </summary>
		public static ParticleManager Instance;

		// particle dictionary
		private Dictionary<ParticleType, ParticleObject> particleDictionary;

		// Message awake
		void Awake() 
		{
			// initialize
			Instance = this;
		}

		/// <summary>
		/// Unity calls this when the component or its GameObject is destroyed, which includes
		/// unloading the scene that holds it.
		/// </summary>
		void OnDestroy()
		{
			// Clears the static unconditionally, without checking that it still refers to this
			// object. From then on, any caller reading Instance gets null until another
			// ParticleManager's Awake runs.
			Instance = null;
		}

		// Use this for initialization
		void Start()
		{
			// The table decides whether a request is served at all, and it supplies the prefab
			// path and spawn mode for each type. It stays null until this line runs, so a
			// PlayEffect call from another component's Awake, or from anything else that runs
			// before this Start, would fail on the null dictionary.
			this.particleDictionary = new Dictionary<ParticleType, ParticleObject>();
			// ZendaRaData.Instance and its particleObjectArray must already be set when this Start
			// runs, or the loop throws before any entry is added.
			var particleObjectArray = ZendaRa.ZendaRaData.Instance.particleObjectArray;
			// An empty array leaves the dictionary empty. Every later PlayEffect call then returns
			// null without spawning anything or playing a tone.
			for (var i = 0; i < particleObjectArray.Length; i++)
			{
				// Dictionary.Add throws ArgumentException on a repeated key. Two array entries
				// sharing a particleType therefore abort Start at the second one and leave every
				// later entry unregistered. For example, with entries typed A, B, A, C, only A and
				// B end up in the table, and requests for C return null.
				this.particleDictionary.Add(particleObjectArray[i].particleType, particleObjectArray[i]);
			}
		}

		//Play Particle Effect by ParticlePoolObject
		public GameObject PlayEffect(ParticleType type, Vector3 position, Quaternion rotation, Transform parent = null, bool defaultRotation = false)
		{
			// Starts as null, which is what the caller receives when the type has no entry. Both
			// spawn branches below overwrite it.
			GameObject effectObject = default(GameObject);
			// An unregistered type skips spawning and the entire tone switch, because the switch
			// sits inside this block, so no sound plays either. This path logs nothing and throws
			// nothing; the only sign is the null return.
			if (this.particleDictionary.ContainsKey(type))
			{
				// The entry supplies two things: the Resources path used by both branches, and the
				// notDestroy flag that chooses between instantiating directly and drawing from the
				// pool.
				var particleObjectData = this.particleDictionary[type];

				//직접 만들어서 사용하는 경우
				if (particleObjectData.notDestroy)
				{
					// With notDestroy set, each call makes a brand-new instance rather than
					// reusing a pooled one. Nothing in this method later destroys or recycles it,
					// so its lifetime is left to the caller or to components on the prefab.
					// Resources.Load resolves the path relative to a Resources folder in the
					// project.
					effectObject = Instantiate(UnityEngine.Resources.Load<GameObject>(particleObjectData.path));
					// SetParent with a single argument keeps the world position, rotation and
					// scale; a null parent puts the object at the scene root. Parenting comes
					// first so that the next localScale write is relative to the final parent. If
					// parenting came afterwards, SetParent's world-space preservation would change
					// the local scale again.
					effectObject.transform.SetParent(parent);
					// Forces local scale to one, so the effect inherits the parent's scale. For
					// example, under a parent scaled by 2 the effect appears at world scale 2, and
					// at the root it appears at world scale 1. The pooled branch below does not
					// set scale here.
					effectObject.transform.localScale = Vector3.one;
					// This is a world-space position, so the effect lands at the given point
					// whatever the parent's transform is.
					effectObject.transform.position = position;

					// When defaultRotation is true, the rotation argument is ignored. The instance
					// keeps the rotation it was created with, which for Instantiate without a
					// rotation argument is the prefab's own rotation.
					if (!defaultRotation)
					{
						// Sets world rotation after the position. Writing these two in either
						// order gives the same final transform.
						effectObject.transform.rotation = rotation;
					}

					// The prefab's root object must carry a ParticleSystem. Otherwise GetComponent
					// returns null and this line throws, so neither the tone nor the return is
					// reached. ParticleSystem.Play with no arguments also starts the systems on
					// child objects.
					effectObject.GetComponent<ParticleSystem>().Play();	
				}
				else
				{
					//Play
					effectObject = ResourceManager.Instance.GetObjectFromPool(particleObjectData.path, true, 5, typeof(ParticlePoolObject));
					// In the pooled branch, GetObjectFromPool receives the same path plus the
					// ParticlePoolObject type, and the returned object must carry a
					// ParticlePoolObject component for this line to work. Position, rotation,
					// parent and defaultRotation pass through unchanged, with Color.white as the
					// colour argument. Placement and any scale handling for pooled effects
					// therefore happen inside ParticlePoolObject.Play, not here.
					effectObject.GetComponent<ParticlePoolObject>().Play(position, rotation, Color.white, parent: parent, defaultRotation: defaultRotation);
				}

                //특별히 타입별로 처리해야할게 있으면 여기서 처리.
                //==================================감성월드 사운드 처리==================================
                switch (type)
                {
                    // 몬스터 공격 계열 =========================================
                    case ParticleType.Attack_Aniaml_dog_bite:
                        // Each case maps a particle type to at most one tone through
                        // AudioManager.Instance, which must be set whenever a mapped type plays.
                        // The tone is requested only after the effect has been spawned and
                        // started. A type with no case drops out of the switch silently, so any
                        // new ParticleType stays silent until a case is added.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dog_Bite);
                        break;
                    case ParticleType.Attack_Animal_3HeadDog_Bite:
                        // For the three-headed dog, bite and spray each have their own tone, while
                        // the claw case just below plays none.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_3HeadDog_Bite);
                        break;
                    case ParticleType.Attack_Animal_3HeadDog_Claw:
                        // This claw case plays no tone. The effect still spawns, with the same
                        // result as having no case at all.
                        break;
                    case ParticleType.Attack_Animal_3HeadDog_Spray:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_3HeadDog_Spray);
                        break;
                    case ParticleType.Attack_Animal_bear_bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Bear_Bite);
                        break;
                    case ParticleType.Attack_Animal_bear_claw:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Bear_Claw);
                        break;
                    case ParticleType.Attack_Animal_Centaur_DownSlash:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Centaur_DownSlash);
                        break;
                    case ParticleType.Attack_Animal_Centaur_flewit:
                        // Centaur flewit likewise breaks without a tone, while the two Centaur
                        // slash cases around it each play their own.
                        break;
                    case ParticleType.Attack_Animal_Centaur_RoundSlash:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Centaur_RoundSlash);
                        break;
                    case ParticleType.Attack_Animal_Chimera_Bite1:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Chimera_Bite1);
                        break;
                    case ParticleType.Attack_Animal_Chimera_Bite2:
                        // Chimera Bite2 plays the Bite1 tone, so both Chimera bites sound the
                        // same; only the Ultimate has a different tone.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Chimera_Bite1);
                        break;
                    case ParticleType.Attack_Animal_Chimera_Ultimate:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Chimera_Ultimate);
                        break;
                    case ParticleType.Attack_Animal_cow_bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cow_Bite);
                        break;
                    case ParticleType.Attack_Animal_cow_bite2:
                        // cow_bite2 shares the first cow bite tone, while cow_bite3 has its own.
                        // The crocodile cases below follow the same pattern: the first two
                        // variants share a tone and the third differs.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cow_Bite);
                        break;
                    case ParticleType.Attack_Animal_cow_bite3:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cow_Bite3);
                        break;
                    case ParticleType.Attack_Animal_crocodiles_bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Crocodiles_Bite);
                        break;
                    case ParticleType.Attack_Animal_crocodiles_bite2:
                        // crocodiles_bite2 plays the same tone as crocodiles_bite;
                        // crocodiles_bite3 maps to its own tone on the next case.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Crocodiles_Bite);
                        break;
                    case ParticleType.Attack_Animal_crocodiles_bite3:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Crocodiles_Bite3);
                        break;
                    case ParticleType.Attack_Animal_Cyclops_DownSlash:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cyclops_DownSlash);
                        break;
                    case ParticleType.Attack_Animal_Cyclops_RoundSlash:
                        // Cyclops RoundSlash reuses the DownSlash tone. Of the three Cyclops
                        // cases, only Stone has a separate tone.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cyclops_DownSlash);
                        break;
                    case ParticleType.Attack_Animal_Cyclops_Stone:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Cyclops_Stone);
                        break;
                    case ParticleType.Attack_Animal_dog_bite2:
                        // dog_bite2 shares Attack_Animal_Dog_Bite with the first dog case at the
                        // top of the switch. The dog cases are not adjacent, so reassigning that
                        // tone means editing both places.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dog_Bite);
                        break;
                    case ParticleType.Attack_Animal_dog_claw:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dog_claw);
                        break;
                    case ParticleType.Attack_Animal_Dragon_Fireball:
                        //==================================화염방사기==================================
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dragon_Fireball);
                        // Dragon Fireball has its own tone, and Dragon Wind below also plays it.
                        break;
                    case ParticleType.Attack_Animal_Dragon_Ultimate:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dragon_Ultimate);
                        break;
                    case ParticleType.Attack_Animal_Dragon_Wind:
                        //==================================화염방사기==================================
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Dragon_Fireball);
                        // Dragon Wind plays the Fireball tone, so of the three Dragon effects only
                        // Ultimate sounds distinct.
                        break;
                    case ParticleType.Attack_Animal_elephant_bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Elephant_Bite);
                        break;
                    case ParticleType.Attack_Animal_elephant_bite2:
                        // Unlike the cow and crocodile pairs, each elephant variant has its own
                        // tone.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Elephant_Bite2);
                        break;
                    case ParticleType.Attack_Animal_gorilla_bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Gorilla_Bite);
                        break;
                    case ParticleType.Attack_Animal_gorilla_bite2:
                        // Each gorilla variant likewise has its own tone, and so does each hippo
                        // roar below.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Gorilla_Bite2);
                        break;
                    case ParticleType.Attack_Animal_hippo_roar1:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Hipoo_Roar1);
                        break;
                    case ParticleType.Attack_Animal_hippo_roar2:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Hipoo_Roar2);
                        break;
                    case ParticleType.Attack_Animal_Horse_Shadows:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Horse_Shadows);
                        break;
                    case ParticleType.Attack_Animal_Horse_Strike:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Horse_Strike);
                        break;
                    case ParticleType.Attack_Animal_Horse_Wind:
                        // Horse Wind reuses the Strike tone; Shadows has a tone of its own.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Horse_Strike);
                        break;
                    case ParticleType.Attack_Animal_LionBoss_Bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_LionBoss_Bite);
                        break;
                    case ParticleType.Attack_Animal_LionBoss_Claw2:
                        // LionBoss Claw2 plays the LionBoss Bite tone, and Worry has a separate
                        // one. The plain Lion cases that follow have one tone each.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_LionBoss_Bite);
                        break;
                    case ParticleType.Attack_Animal_LionBoss_Worry:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_LionBoss_Worry);
                        break;
                    case ParticleType.Attack_Animal_Lion_Bite:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Lion_Bite);
                        break;
                    case ParticleType.Attack_Animal_Lion_Claw:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Lion_Claw);
                        break;
                    case ParticleType.Attack_Animal_Medusa_Eye:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Medusa_Eye);
                        break;
                    case ParticleType.Attack_Animal_Medusa_Ultimate:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Medusa_Ultimate);
                        break;
                    case ParticleType.Attack_Animal_Minotaur_Downslash:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Minotaur_Downslash);
                        break;
                    case ParticleType.Attack_Animal_Minotaur_Slash:
                        // Minotaur Slash shares the Downslash tone; Ultimate is separate.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Minotaur_Downslash);
                        break;
                    case ParticleType.Attack_Animal_Minotaur_Ultimate:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Minotaur_Ultimate);
                        break;
                    case ParticleType.Attack_Animal_SeaMonster_Claw:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SeaMonster_Claw);
                        break;
                    case ParticleType.Attack_Animal_SeaMonster_ClawRed:
                        // SeaMonster ClawRed reuses the plain SeaMonster Claw tone, so the colour
                        // variant sounds the same as the base claw.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SeaMonster_Claw);
                        break;
                    case ParticleType.Attack_Animal_SeaMonster_Water:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SeaMonster_Water);
                        break;
                    case ParticleType.Attack_Animal_SnakeBoss_ClawGreen:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_ClawGreen);
                        break;
                    case ParticleType.Attack_Animal_SnakeBoss_ClawPurple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_ClawPurple);
                        break;
                    case ParticleType.Attack_Animal_SnakeBoss_ClawRed:
                        // SnakeBoss ClawRed maps to the plain SnakeBoss Claw tone, while Green and
                        // Purple have colour-specific tones.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_Claw);
                        break;
                    case ParticleType.Attack_Animal_SnakeBoss_Spray:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_Spray);
                        break;
                    case ParticleType.Attack_Animal_snake_claw:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Snake_Claw);
                        break;
                    case ParticleType.Attack_Animal_snake_spray:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_Snake_Spray);
                        break;
                    case ParticleType.Attack_Animal_wolf_bite:
                        // Both wolf bites play SnakeBoss tones: wolf_bite plays ClawGreen, and
                        // wolf_bite2 plays ClawPurple. Changing either of those SnakeBoss tones
                        // therefore changes the wolf sounds as well.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_ClawGreen);
                        break;
                    case ParticleType.Attack_Animal_wolf_bite2:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Animal_SnakeBoss_ClawPurple);
                        break;

                    //원거리, 근접, 마법 공격 ==========================================
                    case ParticleType.Attack_Arrow_Magic:
                        // The weapon effects from here on mostly come in five colour variants
                        // (Blue, Green, Purple, Red, Yellow), and nearly all of them collapse to
                        // one tone per move. The colour then affects only the visual effect, not
                        // the sound.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Arrow_Magic);
                        break;
                    case ParticleType.Attack_Arrow_Normal:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Arrow_Normal);
                        break;
                    case ParticleType.Attack_Arrow_Rain_Blue:
                        // Both arrow rain colours share Attack_Arrow_Rain.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Arrow_Rain);
                        break;
                    case ParticleType.Attack_Arrow_Rain_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Arrow_Rain);
                        break;
                    case ParticleType.Attack_Axe_UpperSlash_Blue:
                        // All ten Axe cases, UpperSlash and WindSlash in all five colours, play
                        // Attack_Axe_WindSlash. The two Axe moves are therefore indistinguishable
                        // by sound.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_UpperSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_UpperSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_UpperSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_UpperSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_WindSlash_Blue:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_WindSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_WindSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_WindSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Axe_WindSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Axe_WindSlash);
                        break;
                    case ParticleType.Attack_Hammer_3Slash_Blue:
                        // All five Hammer 3Slash colours play the single Attack_Hammer_3Slash
                        // tone.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_3Slash);
                        break;
                    case ParticleType.Attack_Hammer_3Slash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_3Slash);
                        break;
                    case ParticleType.Attack_Hammer_3Slash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_3Slash);
                        break;
                    case ParticleType.Attack_Hammer_3Slash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_3Slash);
                        break;
                    case ParticleType.Attack_Hammer_3Slash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_3Slash);
                        break;
                    case ParticleType.Attack_Hammer_DownSlash_Blue:
                        // All five Hammer DownSlash colours play Attack_Hammer_DownSlah, the
                        // ToneType member as it is named.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_DownSlah);
                        break;
                    case ParticleType.Attack_Hammer_DownSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_DownSlah);
                        break;
                    case ParticleType.Attack_Hammer_DownSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_DownSlah);
                        break;
                    case ParticleType.Attack_Hammer_DownSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_DownSlah);
                        break;
                    case ParticleType.Attack_Hammer_DownSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_DownSlah);
                        break;
                    case ParticleType.Attack_Hammer_WindSlash_Blue:
                        // All five Hammer WindSlash colours share Attack_Hammer_WindSlash.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_WindSlash);
                        break;
                    case ParticleType.Attack_Hammer_WindSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_WindSlash);
                        break;
                    case ParticleType.Attack_Hammer_WindSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_WindSlash);
                        break;
                    case ParticleType.Attack_Hammer_WindSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_WindSlash);
                        break;
                    case ParticleType.Attack_Hammer_WindSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Hammer_WindSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Blue:
                        // All six Knife RollSlash variants, including Modular, share
                        // Attack_Knife_RollSlash.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Modular:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_RollSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_RollSlash);
                        break;
                    case ParticleType.Attack_Knife_Slash_Blue:
                        // Knife Slash is the one weapon move whose colours split across tones.
                        // Blue, Green and Yellow play Attack_Knife_Slash_Blue, Purple and Red play
                        // Attack_Knife_Slash_Purple, and Modular has its own tone.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Blue);
                        break;
                    case ParticleType.Attack_Knife_Slash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Blue);
                        break;
                    case ParticleType.Attack_Knife_Slash_Modular:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Modular);
                        break;
                    case ParticleType.Attack_Knife_Slash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Purple);
                        break;
                    case ParticleType.Attack_Knife_Slash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Purple);
                        break;
                    case ParticleType.Attack_Knife_Slash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_Slash_Blue);
                        break;
                    case ParticleType.Attack_Knife_UpperSlash_Blue:
                        // All Knife UpperSlash colours share one tone. The yellow member is
                        // spelled with a lowercase letter in ParticleType, so match that spelling
                        // when adding or finding it.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_UpperSlash);
                        break;
                    case ParticleType.Attack_Knife_UpperSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_UpperSlash);
                        break;
                    case ParticleType.Attack_Knife_UpperSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_UpperSlash);
                        break;
                    case ParticleType.Attack_Knife_UpperSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_UpperSlash);
                        break;
                    case ParticleType.Attack_Knife_UpperSlash_yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Knife_UpperSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlashPlus_Blue:
                        // The ten Spear DownSlashPlus and DownSlash cases all play
                        // Attack_Spear_DownSlash, so the Plus variant has no distinct sound.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlashPlus_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlashPlus_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlashPlus_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlashPlus_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlash_Blue:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_DownSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_DownSlash);
                        break;
                    case ParticleType.Attack_Spear_Normal_Blue:
                        // All five Spear Normal colours share Attack_Spear_Normal.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Normal);
                        break;
                    case ParticleType.Attack_Spear_Normal_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Normal);
                        break;
                    case ParticleType.Attack_Spear_Normal_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Normal);
                        break;
                    case ParticleType.Attack_Spear_Normal_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Normal);
                        break;
                    case ParticleType.Attack_Spear_Normal_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Normal);
                        break;
                    case ParticleType.Attack_Spear_RoundSlash_Blue:
                        // All five Spear RoundSlash colours share Attack_Spear_RoundSlash.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_RoundSlash);
                        break;
                    case ParticleType.Attack_Spear_RoundSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_RoundSlash);
                        break;
                    case ParticleType.Attack_Spear_RoundSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_RoundSlash);
                        break;
                    case ParticleType.Attack_Spear_RoundSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_RoundSlash);
                        break;
                    case ParticleType.Attack_Spear_RoundSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_RoundSlash);
                        break;
                    case ParticleType.Attack_Spear_Sweep_Blue:
                        // All five Spear Sweep colours share Attack_Spear_Sweep.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Sweep);
                        break;
                    case ParticleType.Attack_Spear_Sweep_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Sweep);
                        break;
                    case ParticleType.Attack_Spear_Sweep_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Sweep);
                        break;
                    case ParticleType.Attack_Spear_Sweep_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Sweep);
                        break;
                    case ParticleType.Attack_Spear_Sweep_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Spear_Sweep);
                        break;
                    case ParticleType.Attack_Staff_HellDoor_Blue:
                        // All five Staff HellDoor colours share Attack_Staff_HellDoor.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_HellDoor);
                        break;
                    case ParticleType.Attack_Staff_HellDoor_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_HellDoor);
                        break;
                    case ParticleType.Attack_Staff_HellDoor_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_HellDoor);
                        break;
                    case ParticleType.Attack_Staff_HellDoor_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_HellDoor);
                        break;
                    case ParticleType.Attack_Staff_HellDoor_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_HellDoor);
                        break;
                    case ParticleType.Attack_Staff_Meteor_Blue:
                        // All five Staff Meteor colours share Attack_Staff_Meteor.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Meteor);
                        break;
                    case ParticleType.Attack_Staff_Meteor_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Meteor);
                        break;
                    case ParticleType.Attack_Staff_Meteor_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Meteor);
                        break;
                    case ParticleType.Attack_Staff_Meteor_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Meteor);
                        break;
                    case ParticleType.Attack_Staff_Meteor_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Meteor);
                        break;
                    case ParticleType.Attack_Staff_NormalReaction_Blue:
                        // All five Staff NormalReaction colours play Attack_Staff_normal.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_normal);
                        break;
                    case ParticleType.Attack_Staff_NormalReaction_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_normal);
                        break;
                    case ParticleType.Attack_Staff_NormalReaction_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_normal);
                        break;
                    case ParticleType.Attack_Staff_NormalReaction_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_normal);
                        break;
                    case ParticleType.Attack_Staff_NormalReaction_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_normal);
                        break;
                    case ParticleType.Attack_Staff_PlusMeteor_Red:
                        // Only the Red PlusMeteor has a case, and it plays a tone distinct from
                        // the five Meteor colours. Other PlusMeteor colours, if requested, would
                        // spawn silently.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_PlusMeteor);
                        break;
                    case ParticleType.Attack_Staff_Thunder_Blue:
                        // All five Staff Thunder colours share Attack_Staff_Thunder.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Thunder);
                        break;
                    case ParticleType.Attack_Staff_Thunder_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Thunder);
                        break;
                    case ParticleType.Attack_Staff_Thunder_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Thunder);
                        break;
                    case ParticleType.Attack_Staff_Thunder_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Thunder);
                        break;
                    case ParticleType.Attack_Staff_Thunder_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Staff_Thunder);
                        break;
                    case ParticleType.Attack_Sword_GoreCross_Blue:
                        // Every GoreCross colour plays the MoonSlash tone, so all ten GoreCross
                        // and MoonSlash cases sound identical.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_GoreCross_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_GoreCross_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_GoreCross_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_GoreCross_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_MoonSlash_Blue:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_MoonSlash_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_MoonSlash_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_MoonSlash_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_MoonSlash_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_MoonSlash);
                        break;
                    case ParticleType.Attack_Sword_Spurn_Blue:
                        // All five Sword Spurn colours share Attack_Sword_Spurn.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Spurn);
                        break;
                    case ParticleType.Attack_Sword_Spurn_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Spurn);
                        break;
                    case ParticleType.Attack_Sword_Spurn_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Spurn);
                        break;
                    case ParticleType.Attack_Sword_Spurn_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Spurn);
                        break;
                    case ParticleType.Attack_Sword_Spurn_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Spurn);
                        break;
                    case ParticleType.Attack_Sword_Stab_Blue:
                        // Every Sword Stab colour plays Attack_Sword_Slash_Green.
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Slash_Green);
                        break;
                    case ParticleType.Attack_Sword_Stab_Green:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Slash_Green);
                        break;
                    case ParticleType.Attack_Sword_Stab_Purple:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Slash_Green);
                        break;
                    case ParticleType.Attack_Sword_Stab_Red:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Slash_Green);
                        break;
                    case ParticleType.Attack_Sword_Stab_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.Attack_Sword_Slash_Green);
                        break;

                    //몬스터가 자신 공격 이펙트 ========================================
                    case ParticleType.BeAttacked_Accurate1:
                        // The BeAttacked effects for Accurate, Defense, Lucky, Miss, Permeate and
                        // Strike, at levels 1 to 3, all play PassiveSkill_Positive. Only the blood
                        // and death effects in this section have tones of their own.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Accurate2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Accurate3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Blood0:
                        // Blood levels map up by one and then stop. Blood0 plays BeAttack_Blood1,
                        // Blood1 plays BeAttack_Blood2, and Blood2, Blood3 and Blood4 all play
                        // BeAttack_Blood3, so the top three particle levels share a tone.
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Blood1);
                        break;
                    case ParticleType.BeAttacked_Blood1:
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Blood2);
                        break;
                    case ParticleType.BeAttacked_Blood2:
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Blood3);
                        break;
                    case ParticleType.BeAttacked_Blood3:
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Blood3);
                        break;
                    case ParticleType.BeAttacked_Blood4:
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Blood3);
                        break;
                    case ParticleType.BeAttack_Dead_Magic:
                        // Death effects pick a tone by kind, one for the magic effect and one for
                        // the physical effect on the next case.
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Dead_Magic);
                        break;
                    case ParticleType.BeAttack_Dead_Physical:
                        AudioManager.Instance.PlayTone(ToneType.BeAttack_Dead_Physical);
                        break;
                    case ParticleType.BeAttacked_Defense1:
                        // The Defense, Lucky, Miss, Permeate and Strike levels that follow repeat
                        // the positive passive tone, as the Accurate levels above do.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Defense2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Defense3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Lucky1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Lucky2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Lucky3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Miss1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Miss2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Miss3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Permeate1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Permeate2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Permeate3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Strike1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Strike2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.BeAttacked_Strike3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_AddAttack1:
                        // The Collective passive effects play the positive tone, except Jump.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_AddAttack2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_AddAttack3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_Crouch:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_Cure:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_Defense:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Collective_Jump:
                        // Collective_Jump is the only passive effect with its own tone,
                        // PassiveSkill_Jump.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Jump);
                        break;

                    //PassiveSkill ==========================================
                    case ParticleType.PassiveSkill_Negative_Bluntness1:
                        // Every Negative passive plays PassiveSkill_Negative: six kinds
                        // (Bluntness, Cripple, Feebleness, Inability, Shortsightedness, Timid) at
                        // three levels each, eighteen cases in all.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Bluntness2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Bluntness3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Cripple1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Cripple2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Cripple3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Feebleness1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Feebleness2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Feebleness3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Inability1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Inability2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Inability3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Shortsightedness1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Shortsightedness2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Shortsightedness3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Timid1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Timid2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Negative_Timid3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Negative);
                        break;
                    case ParticleType.PassiveSkill_Positive_Attack1:
                        // Every Positive passive, including the five Buff colours, plays
                        // PassiveSkill_Positive. Passives can be told apart by sound as positive
                        // or negative, but not by individual skill or level.
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Attack2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Attack3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brave1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brave2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brave3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brute1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brute2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Brute3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Buff_Blue:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Buff_Green:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Buff_Purple:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Buff_Red:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Buff_Yellow:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Defense1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Defense2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Defense3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_DemiGod1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_DemiGod2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_DemiGod3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Demon1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Demon2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Demon3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Eagleyes1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Eagleyes2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Eagleyes3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Endurance1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Endurance2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Endurance3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Sagacity1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Sagacity2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Sagacity3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strength1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strength2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strength3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strong1:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strong2:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                    case ParticleType.PassiveSkill_Positive_Strong3:
                        AudioManager.Instance.PlayTone(ToneType.PassiveSkill_Positive);
                        break;
                        
                    //전투 장면에서 다른 이벤트 =====================================================
                    case ParticleType.UI_Scene_BossSkillWarning:
                        // The boss skill warning plays UI_Alarm along with its effect. It is the
                        // only UI-prefixed particle type with a case here.
                        AudioManager.Instance.PlayTone(ToneType.UI_Alarm);
                        break;
                }
				
			}
			// Returns the spawned object from either branch, so callers can reposition or inspect
			// it afterwards. The result is null only when the type was not in the table; a missing
			// prefab or component throws earlier instead of returning null.
			return effectObject;
		}
	}
}
