/*
 * Holds clip arrays set on the component and, in Awake, sorts them into two lookup tables. Callers
 * then draw a random clip from these tables for a strike or a death. Sub units are looked up by
 * civilization, then by the exact System.Type of the sub unit, then by sound context. Monsters are
 * looked up by an integer ID, then by context. Many table entries point at the same public array,
 * so one array can serve several unit types and civilizations. Both tables are null until Awake
 * runs, so neither getter works before it.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;


/// <summary>
/// The public AudioClip arrays are serialized fields that Unity shows in the inspector. This class
/// only reads them, in Awake, and never assigns them in code.
/// </summary>
public class SoundAssetHolder : MonoBehaviour
{
        public AudioClip[] DebugStrikeSounds;
        public AudioClip[] DebugDeathSounds;
    
	//Attaques
	public AudioClip[] CERBER_JUN_ATT;
	/// <summary>
	/// SWORD is the strike array for Rome and Greece infantry, the Persian assassin, every General0
	/// to General4 entry except the Egyptian General4, and the Roman, Persian and Carthaginian
	/// heroes. The tables keep a reference to this array, not a copy, so changing its contents
	/// after Awake changes all of these entries at once.
	/// </summary>
	public AudioClip[] SWORD;
	/// <summary>
	/// CHEVAL_ATT is the strike array for every Eclaireur except the barbarian one, and for Roman,
	/// Greek and barbarian Cavalerie.
	/// </summary>
	public AudioClip[] CHEVAL_ATT;
	/// <summary>
	/// COUTEAU is the strike array for the Roman, Egyptian and Carthaginian Assassin entries. The
	/// Persian assassin uses SWORD and the Greek one uses PHILO_ATT.
	/// </summary>
	public AudioClip[] COUTEAU;
	/// <summary>
	/// ART_LOURD_ATT is the strike array for Artillerie in the five civilizations that also get
	/// ships. Barbarian Artillerie uses TIR1 instead.
	/// </summary>
	public AudioClip[] ART_LOURD_ATT;
	/// <summary>
	/// TIR1 is the most shared strike array. It serves Tir in five civilizations, Egyptian, Persian
	/// and Carthaginian infantry, Egyptian and Persian cavalry, the Greek hero and barbarian
	/// artillery.
	/// </summary>
	public AudioClip[] TIR1;
	public AudioClip[] MEDECIN_ATT;
	/// <summary>
	/// PRETRE_ATT is the strike array for Pretre in Rome, Persia, Carthage and Barbare, and for the
	/// Egyptian Special type.
	/// </summary>
	public AudioClip[] PRETRE_ATT;
	public AudioClip[] SHAMAN_ATT;
	/// <summary>
	/// BAT_ATT is only read by the Ship loop at the end of Awake.
	/// </summary>
	public AudioClip[] BAT_ATT;
	public AudioClip[] CYCLOPE_ATT;
	public AudioClip[] PHILO_ATT;
	public AudioClip[] GRE_SPE_ATT;
	public AudioClip[] PRETRESSE_ATT;
	public AudioClip[] SIMURGHS_ATT;
	public AudioClip[] MOMIE_ATT;
	public AudioClip[] EGY_PRETRE_ATT;
	/// <summary>
	/// BATON is the strike array only for the Egyptian General4 and the Egyptian hero.
	/// </summary>
	public AudioClip[] BATON;
	public AudioClip[] MOLOCH_ATT;
	public AudioClip[] ELEPHANT_ATT;
	public AudioClip[] CAR_SPE_ATT;
	/// <summary>
	/// HACHE is the strike array only for barbarian infantry.
	/// </summary>
	public AudioClip[] HACHE;
	/// <summary>
	/// From FENRIR_ATT to CHIM_ATT the arrays are monster strikes. They are reached only through
	/// the integer-ID table, never through a civilization.
	/// </summary>
	public AudioClip[] FENRIR_ATT;
	public AudioClip[] GRIF_ATT;
	public AudioClip[] GREYON_ATT;
	public AudioClip[] MINO_ATT;
	public AudioClip[] HYDRE_ATT;
	public AudioClip[] TITAN_ATT;
	public AudioClip[] MEDUSE_ATT;
	public AudioClip[] SPHINX_ATT;
	public AudioClip[] PHENIX_ATT;
	public AudioClip[] LADON_ATT;
	public AudioClip[] SCORP_ATT;
	public AudioClip[] CHIM_ATT;
	//Morts
	public AudioClip[] CERBER_JUN_MORT;
	public AudioClip[] ROM_INF_MORT;
	/// <summary>
	/// CHEVAL_MORT is the death array for every Eclaireur except the barbarian one, and for Roman,
	/// Greek and barbarian Cavalerie.
	/// </summary>
	public AudioClip[] CHEVAL_MORT;
	public AudioClip[] ROM_ASS_MORT;
	/// <summary>
	/// ART_LOURD_MORT is the death array for Artillerie in five civilizations, and also for
	/// Egyptian and Persian Cavalerie.
	/// </summary>
	public AudioClip[] ART_LOURD_MORT;
	/// <summary>
	/// TIR_MORT is the death array for Tir in five civilizations, Carthaginian infantry and
	/// barbarian artillery.
	/// </summary>
	public AudioClip[] TIR_MORT;
	public AudioClip[] MEDECIN_MORT;
	/// <summary>
	/// PRETRE_MORT is the death array for Pretre in Rome, Persia, Carthage and Barbare, and for the
	/// Egyptian and barbarian Special types.
	/// </summary>
	public AudioClip[] PRETRE_MORT;
	public AudioClip[] ROM_HERO_MORT;
	/// <summary>
	/// BAT_MORT is only read by the Ship loop.
	/// </summary>
	public AudioClip[] BAT_MORT;
	public AudioClip[] CYCLOPE_MORT;
	public AudioClip[] GRE_INF_MORT;
	public AudioClip[] PHILO_MORT;
	public AudioClip[] GRE_SPE_MORT;
	public AudioClip[] PRETRESSE_MORT;
	public AudioClip[] GRE_HERO_MORT;
	public AudioClip[] SIMURGHS_MORT;
	public AudioClip[] PER_INF_MORT;
	public AudioClip[] PER_ASS_MORT;
	public AudioClip[] FEMME_MORT;
	public AudioClip[] PER_HERO_MORT;
	public AudioClip[] MOMIE_MORT;
	public AudioClip[] EGY_TIR_MORT;
	public AudioClip[] EGY_ASS_MORT;
	public AudioClip[] EGY_PRETRE_MORT;
	public AudioClip[] EGY_HERO_MORT;
	public AudioClip[] MOLOCH_MORT;
	public AudioClip[] ELEPHANT_MORT;
	public AudioClip[] CAR_ASS_MORT;
	public AudioClip[] CAR_SPE_MORT;
	public AudioClip[] CAR_HERO_MORT;
	public AudioClip[] BARB_INF_MORT;
	/// <summary>
	/// From FENRIR_MORT to CHIM_MORT the arrays are monster deaths, paired one to one with the
	/// monster strike arrays above.
	/// </summary>
	public AudioClip[] FENRIR_MORT;
	public AudioClip[] GRIF_MORT;
	public AudioClip[] GREYON_MORT;
	public AudioClip[] MINO_MORT;
	public AudioClip[] HYDRE_MORT;
	public AudioClip[] TITAN_MORT;
	public AudioClip[] MEDUSE_MORT;
	public AudioClip[] SPHINX_MORT;
	public AudioClip[] PHENIX_MORT;
	public AudioClip[] LADON_MORT;
	public AudioClip[] SCORP_MORT;
	public AudioClip[] CHIM_MORT;
	/// <summary>
	/// The GEN_ death arrays serve the five General types of each civilization. Each _FEM variant
	/// replaces its civilization's array in exactly one general slot: Egyptian General4, Persian
	/// General3 and Carthaginian General3. Rome and Greece have none.
	/// </summary>
	public AudioClip[] GEN_ROM_MORT;
	public AudioClip[] GEN_GREC_MORT;
	public AudioClip[] GEN_PER_MORT;
	public AudioClip[] GEN_PER_FEM_MORT;
	public AudioClip[] GEN_EGY_MORT;
	public AudioClip[] GEN_EGY_FEM_MORT;
	public AudioClip[] GEN_CAR_MORT;
	public AudioClip[] GEN_CAR_FEM_MORT;




    /// <summary>
    /// Three levels of lookup: civilization, then sub-unit Type, then context, ending in a clip
    /// array. After Awake, Rome, Egypte, Grece, Perse and Carthage hold sixteen Type keys each,
    /// fifteen from their blocks plus Ship. Barbare holds six. Type keys compare by exact type, so
    /// passing the runtime type of a subclass of, say, Infanterie finds no entry.
    /// </summary>
    private Dictionary<CivilizationType, Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>> _puzzleSubUnitsSoundContainers;
    /// <summary>
    /// Monster table keyed by integer ID, then context. Awake fills twelve IDs and nothing else
    /// adds to it.
    /// </summary>
    private Dictionary<int, Dictionary<PuzzleSoundContext, AudioClip[]>> _puzzleMonstersSoundContainers;
    
    
    /// <summary>
    /// Builds both tables from scratch. Every Add throws ArgumentException on a repeated key.
    /// Registering the same Type twice for one civilization, or the same monster ID twice, would
    /// therefore end Awake at that line and leave the later entries and all monsters unbuilt.
    /// </summary>
    private void Awake()
    {
        //******************//
        //* Sub Units    *//
        //******************//
        _puzzleSubUnitsSoundContainers = new Dictionary<CivilizationType, Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>>();
        // Created here with the sub-unit table so both fields are non-null before any entry is
        // added.
        _puzzleMonstersSoundContainers = new Dictionary<int, Dictionary<PuzzleSoundContext, AudioClip[]>>();

        //Rome
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsRome = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> ();
        // The civilization's inner table is registered before it is filled. Because the outer
        // table holds a reference to it, the Add calls in the following block land in the
        // registered table.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Rome, puzzleSubUnitsRome);
        {
        	// The bare braces around each civilization give it its own scope. That lets the same
        	// local names, such as infanterie, general0 or hero, be declared again in the next
        	// civilization's block without a compile error.
        	Dictionary<PuzzleSoundContext, AudioClip[]> cerberJun = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// Every inner dictionary in this class gets exactly two keys, Death and Strike. Any
			// other PuzzleSoundContext value passed to a getter throws KeyNotFoundException.
			cerberJun.Add(PuzzleSoundContext.Death, CERBER_JUN_MORT);
			cerberJun.Add(PuzzleSoundContext.Strike, CERBER_JUN_ATT);
			// Mythique maps to a different pair in each civilization that has it. Rome uses the
			// CERBER_JUN arrays here.
			puzzleSubUnitsRome.Add(typeof(Mythique), cerberJun);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.Death, ROM_INF_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsRome.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			assassin.Add(PuzzleSoundContext.Death, ROM_ASS_MORT);
			assassin.Add(PuzzleSoundContext.Strike, COUTEAU);
			puzzleSubUnitsRome.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// The Roman Eclaireur gets the same two arrays as the Roman Cavalerie, so both types
			// draw from one pool of clips.
			eclaireur.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsRome.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, ART_LOURD_ATT);
			puzzleSubUnitsRome.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.Death, TIR_MORT);
			tir.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsRome.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// Special uses the MEDECIN arrays in Rome and in Persia. Other civilizations map
			// Special to other arrays.
			special.Add(PuzzleSoundContext.Death, MEDECIN_MORT);
			special.Add(PuzzleSoundContext.Strike, MEDECIN_ATT);
			puzzleSubUnitsRome.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, PRETRE_ATT);
			puzzleSubUnitsRome.Add(typeof(Pretre), pretre);

			// The five general entries are separate dictionary objects with identical contents. In
			// Rome all five use GEN_ROM_MORT and SWORD.
			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.Death, GEN_ROM_MORT);
			general0.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.Death, GEN_ROM_MORT);
			general1.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.Death, GEN_ROM_MORT);
			general2.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.Death, GEN_ROM_MORT);
			general3.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.Death, GEN_ROM_MORT);
			general4.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// Heroes get their own civilization-specific death array, unlike the generals, which
			// share one per civilization.
			hero.Add(PuzzleSoundContext.Death, ROM_HERO_MORT);
			hero.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsRome.Add(typeof(Hero), hero);
        }

        //Egypt
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsEgypt = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        // The Egyptian table is registered under CivilizationType.Egypte, so callers must pass
        // that exact enum value.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Egypte, puzzleSubUnitsEgypt);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> momie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			momie.Add(PuzzleSoundContext.Death, MOMIE_MORT);
			momie.Add(PuzzleSoundContext.Strike, MOMIE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Mythique), momie);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// Egyptian infantry pairs EGY_TIR_MORT with TIR1, drawing ranged strike sounds rather
			// than SWORD.
			infanterie.Add(PuzzleSoundContext.Death, EGY_TIR_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// Egyptian cavalry uses ART_LOURD_MORT with TIR1, the same pair as Persian cavalry.
			cavalerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			assassin.Add(PuzzleSoundContext.Death, EGY_ASS_MORT);
			assassin.Add(PuzzleSoundContext.Strike, COUTEAU);
			puzzleSubUnitsEgypt.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			eclaireur.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			artillerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, ART_LOURD_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			tir.Add(PuzzleSoundContext.Death, TIR_MORT);
			tir.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// In Egypt, Special takes the shared PRETRE arrays, while Pretre below takes the
			// EGY_PRETRE arrays.
			special.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			special.Add(PuzzleSoundContext.Strike, PRETRE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			pretre.Add(PuzzleSoundContext.Death, EGY_PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, EGY_PRETRE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general0.Add(PuzzleSoundContext.Death, GEN_EGY_MORT);
			general0.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general1.Add(PuzzleSoundContext.Death, GEN_EGY_MORT);
			general1.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general2.Add(PuzzleSoundContext.Death, GEN_EGY_MORT);
			general2.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general3.Add(PuzzleSoundContext.Death, GEN_EGY_MORT);
			general3.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// General4 is the only Egyptian general with GEN_EGY_FEM_MORT and BATON. General0 to
			// General3 use GEN_EGY_MORT and SWORD.
			general4.Add(PuzzleSoundContext.Death, GEN_EGY_FEM_MORT);
			general4.Add(PuzzleSoundContext.Strike, BATON);
			puzzleSubUnitsEgypt.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			hero.Add(PuzzleSoundContext.Death, EGY_HERO_MORT);
			// The Egyptian hero strikes with BATON, sharing that array with General4.
			hero.Add(PuzzleSoundContext.Strike, BATON);
			puzzleSubUnitsEgypt.Add(typeof(Hero), hero);
        }


        //Greece
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsGreece = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        // Greece is registered under CivilizationType.Grece.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Grece, puzzleSubUnitsGreece);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> cyclope = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cyclope.Add(PuzzleSoundContext.Death, CYCLOPE_MORT);
			cyclope.Add(PuzzleSoundContext.Strike, CYCLOPE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Mythique), cyclope);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.Death, GRE_INF_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsGreece.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// The Greek Assassin uses the PHILO arrays for both contexts.
			assassin.Add(PuzzleSoundContext.Death, PHILO_MORT);
			assassin.Add(PuzzleSoundContext.Strike, PHILO_ATT);
			puzzleSubUnitsGreece.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsGreece.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, ART_LOURD_ATT);
			puzzleSubUnitsGreece.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.Death, TIR_MORT);
			tir.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsGreece.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.Death, GRE_SPE_MORT);
			special.Add(PuzzleSoundContext.Strike, GRE_SPE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// The Greek Pretre uses the PRETRESSE arrays rather than the PRETRE arrays used
			// elsewhere.
			pretre.Add(PuzzleSoundContext.Death, PRETRESSE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, PRETRESSE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.Death, GEN_GREC_MORT);
			general0.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.Death, GEN_GREC_MORT);
			general1.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.Death, GEN_GREC_MORT);
			general2.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.Death, GEN_GREC_MORT);
			general3.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.Death, GEN_GREC_MORT);
			general4.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.Death, GRE_HERO_MORT);
			// The Greek hero strikes with TIR1, unlike the Greek generals, which use SWORD.
			hero.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsGreece.Add(typeof(Hero), hero);
        }


        //Persian
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsPersians = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        // Persia is registered under CivilizationType.Perse.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Perse, puzzleSubUnitsPersians);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> simurghs = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			simurghs.Add(PuzzleSoundContext.Death, SIMURGHS_MORT);
			simurghs.Add(PuzzleSoundContext.Strike, SIMURGHS_ATT);
			puzzleSubUnitsPersians.Add(typeof(Mythique), simurghs);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.Death, PER_INF_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// Same pair as Egyptian cavalry: ART_LOURD_MORT with TIR1.
			cavalerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			assassin.Add(PuzzleSoundContext.Death, PER_ASS_MORT);
			// The Persian assassin strikes with SWORD. Roman, Egyptian and Carthaginian assassins
			// use COUTEAU.
			assassin.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsPersians.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, ART_LOURD_ATT);
			puzzleSubUnitsPersians.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.Death, TIR_MORT);
			tir.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.Death, MEDECIN_MORT);
			special.Add(PuzzleSoundContext.Strike, MEDECIN_ATT);
			puzzleSubUnitsPersians.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, PRETRE_ATT);
			puzzleSubUnitsPersians.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.Death, GEN_PER_MORT);
			general0.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.Death, GEN_PER_MORT);
			general1.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.Death, GEN_PER_MORT);
			general2.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// General3 is the only Persian general with GEN_PER_FEM_MORT. The other four use
			// GEN_PER_MORT.
			general3.Add(PuzzleSoundContext.Death, GEN_PER_FEM_MORT);
			general3.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.Death, GEN_PER_MORT);
			general4.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.Death, PER_HERO_MORT);
			hero.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsPersians.Add(typeof(Hero), hero);
        }
        
        //Carthage
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsCarthage = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        // Carthage follows the same fifteen-type layout as the Rome, Egypt, Greece and Persia
        // blocks.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Carthage, puzzleSubUnitsCarthage);
        {

			Dictionary<PuzzleSoundContext, AudioClip[]> mythique =  new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// The Carthaginian Mythique entry uses the MOLOCH arrays.
			mythique.Add(PuzzleSoundContext.Death, MOLOCH_MORT);
			mythique.Add(PuzzleSoundContext.Strike, MOLOCH_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Mythique), mythique);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// Carthaginian infantry uses the same TIR_MORT and TIR1 pair as the Carthaginian Tir
			// entry below.
			infanterie.Add(PuzzleSoundContext.Death, TIR_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsCarthage.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// Carthaginian cavalry uses the ELEPHANT arrays, which are shared with the barbarian
			// Eclaireur.
			cavalerie.Add(PuzzleSoundContext.Death, ELEPHANT_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, ELEPHANT_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Cavalerie), cavalerie);


			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			assassin.Add(PuzzleSoundContext.Death, CAR_ASS_MORT);
			assassin.Add(PuzzleSoundContext.Strike, COUTEAU);
			puzzleSubUnitsCarthage.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			eclaireur.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			artillerie.Add(PuzzleSoundContext.Death, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, ART_LOURD_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			tir.Add(PuzzleSoundContext.Death, TIR_MORT);
			tir.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsCarthage.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			// Special uses the CAR_SPE arrays, which appear nowhere else.
			special.Add(PuzzleSoundContext.Death, CAR_SPE_MORT);
			special.Add(PuzzleSoundContext.Strike, CAR_SPE_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			pretre.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, PRETRE_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Pretre), pretre);


			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.Death, GEN_CAR_MORT);
			general0.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.Death, GEN_CAR_MORT);
			general1.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.Death, GEN_CAR_MORT);
			general2.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// General3 is the only Carthaginian general with GEN_CAR_FEM_MORT. The other four use
			// GEN_CAR_MORT.
			general3.Add(PuzzleSoundContext.Death, GEN_CAR_FEM_MORT);
			general3.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.Death, GEN_CAR_MORT);
			general4.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.Death, CAR_HERO_MORT);
			hero.Add(PuzzleSoundContext.Strike, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(Hero), hero);
        }



        //Barbarians
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsBarbarians = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        // Barbare gets only six types here, and the Ship loop below leaves it out. A request for
        // Barbare with Mythique, Assassin, Tir, any General, Hero or Ship throws
        // KeyNotFoundException.
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.Barbare, puzzleSubUnitsBarbarians);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.Death, BARB_INF_MORT);
			infanterie.Add(PuzzleSoundContext.Strike, HACHE);
			puzzleSubUnitsBarbarians.Add(typeof(Infanterie), infanterie);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.Death, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.Strike, CHEVAL_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// Barbarian artillery uses the TIR arrays instead of the ART_LOURD arrays that the
			// other civilizations use.
			artillerie.Add(PuzzleSoundContext.Death, TIR_MORT);
			artillerie.Add(PuzzleSoundContext.Strike, TIR1);
			puzzleSubUnitsBarbarians.Add(typeof(Artillerie), artillerie);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.Strike, PRETRE_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Pretre), pretre);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// The barbarian Special type shares PRETRE_MORT with barbarian Pretre but strikes with
			// SHAMAN_ATT.
			special.Add(PuzzleSoundContext.Death, PRETRE_MORT);
			special.Add(PuzzleSoundContext.Strike, SHAMAN_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Special), special);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// The barbarian Eclaireur uses the ELEPHANT arrays, unlike every other Eclaireur,
			// which uses the CHEVAL arrays.
			eclaireur.Add(PuzzleSoundContext.Death, ELEPHANT_MORT);
			eclaireur.Add(PuzzleSoundContext.Strike, ELEPHANT_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Eclaireur), eclaireur);
        }
			
        // Ships are added after all civilization blocks because the loop reads
        // _puzzleSubUnitsSoundContainers[civs], which throws KeyNotFoundException for a
        // civilization not yet registered. Barbare is not in this list.
        foreach (CivilizationType civs in new CivilizationType[] { CivilizationType.Carthage, CivilizationType.Egypte, CivilizationType.Grece, CivilizationType.Perse, CivilizationType.Rome})
        {
			// A new dictionary is built for each civilization, but all five hold references to the
			// same BAT_MORT and BAT_ATT arrays.
			Dictionary<PuzzleSoundContext, AudioClip[]> bateau = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			// These use indexer assignment rather than Add. Setting an existing key replaces its
			// value instead of throwing.
			bateau[PuzzleSoundContext.Death] = BAT_MORT;
			bateau[PuzzleSoundContext.Strike] = BAT_ATT;
			
			
			// Reading the outer table by civs throws on a missing civilization. Setting the inner
			// table by typeof(Ship) creates the entry or silently replaces one added earlier.
			_puzzleSubUnitsSoundContainers[civs][typeof(Ship)] = bateau;
			
        }


        //******************//
        //* Monsters    *//
        //******************//

    Dictionary<PuzzleSoundContext, AudioClip[]> fenrir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    // Each monster gets one dictionary with the same Death and Strike layout as the sub units.
    fenrir.Add(PuzzleSoundContext.Death, FENRIR_MORT);
    fenrir.Add(PuzzleSoundContext.Strike, FENRIR_ATT);
    // The monster keys are 2, 10, 20, 23, 33, 39, 43, 54, 59, 74, 77 and 78. They are not
    // contiguous, so an ID between them, such as 3, throws KeyNotFoundException in the getter.
    _puzzleMonstersSoundContainers.Add(2, fenrir);

    Dictionary<PuzzleSoundContext, AudioClip[]> Griffon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Griffon.Add(PuzzleSoundContext.Death, GRIF_MORT);
    Griffon.Add(PuzzleSoundContext.Strike, GRIF_ATT);
    _puzzleMonstersSoundContainers.Add(10, Griffon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Greyon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Greyon.Add(PuzzleSoundContext.Death, GREYON_MORT);
    Greyon.Add(PuzzleSoundContext.Strike, GREYON_ATT);
    _puzzleMonstersSoundContainers.Add(20, Greyon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Minotaure = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Minotaure.Add(PuzzleSoundContext.Death, MINO_MORT);
    Minotaure.Add(PuzzleSoundContext.Strike, MINO_ATT);
    _puzzleMonstersSoundContainers.Add(23, Minotaure);

    Dictionary<PuzzleSoundContext, AudioClip[]> Hydre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Hydre.Add(PuzzleSoundContext.Death, HYDRE_MORT);
    Hydre.Add(PuzzleSoundContext.Strike, HYDRE_ATT);
    _puzzleMonstersSoundContainers.Add(33, Hydre);

    Dictionary<PuzzleSoundContext, AudioClip[]> Titan = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Titan.Add(PuzzleSoundContext.Death, TITAN_MORT);
    Titan.Add(PuzzleSoundContext.Strike, TITAN_ATT);
    _puzzleMonstersSoundContainers.Add(39, Titan);

    Dictionary<PuzzleSoundContext, AudioClip[]> Meduse = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Meduse.Add(PuzzleSoundContext.Death, MEDUSE_MORT);
    Meduse.Add(PuzzleSoundContext.Strike, MEDUSE_ATT);
    _puzzleMonstersSoundContainers.Add(43, Meduse);

    Dictionary<PuzzleSoundContext, AudioClip[]> Sphinx = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Sphinx.Add(PuzzleSoundContext.Death, SPHINX_MORT);
    Sphinx.Add(PuzzleSoundContext.Strike, SPHINX_ATT);
    _puzzleMonstersSoundContainers.Add(54, Sphinx);

    Dictionary<PuzzleSoundContext, AudioClip[]> Phenix = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Phenix.Add(PuzzleSoundContext.Death, PHENIX_MORT);
    Phenix.Add(PuzzleSoundContext.Strike, PHENIX_ATT);
    _puzzleMonstersSoundContainers.Add(59, Phenix);

    Dictionary<PuzzleSoundContext, AudioClip[]> Ladon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Ladon.Add(PuzzleSoundContext.Death, LADON_MORT);
    Ladon.Add(PuzzleSoundContext.Strike, LADON_ATT);
    _puzzleMonstersSoundContainers.Add(74, Ladon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Scorpion = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Scorpion.Add(PuzzleSoundContext.Death, SCORP_MORT);
    Scorpion.Add(PuzzleSoundContext.Strike, SCORP_ATT);
    _puzzleMonstersSoundContainers.Add(77, Scorpion);

    Dictionary<PuzzleSoundContext, AudioClip[]> Chimera = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Chimera.Add(PuzzleSoundContext.Death, CHIM_MORT);
    Chimera.Add(PuzzleSoundContext.Strike, CHIM_ATT);
    // 78 is the last monster key. No other IDs are added after this point.
    _puzzleMonstersSoundContainers.Add(78, Chimera);


    }


    /// <summary>
    /// Walks civilization, then Type, then context twice: once to read the array length and once to
    /// index into it. The value returned by RandomGenerator.Instance.Next for that length is used
    /// directly as the index. For example, if SWORD holds three clips and Next(3) returns 2, the
    /// result is SWORD[2]. An empty array has no valid index and throws. A null field throws when
    /// Length is read.
    /// </summary>
    public AudioClip GetRandomContextualSoundForSubUnit(CivilizationType subUnitCiv, System.Type subUnitType, PuzzleSoundContext context)
    {
        // Logs every request before any lookup, so the message also appears for a request that
        // then throws. Reading subUnitType.Name fails with NullReferenceException if subUnitType
        // is null.
        Debug.Log("[SoundAssetHolder] get " + context + "sound for " + subUnitCiv + " " + subUnitType.Name);
        // Example: (CivilizationType.Egypte, typeof(General4), PuzzleSoundContext.Strike) resolves
        // to BATON. (CivilizationType.Rome, typeof(Hero), PuzzleSoundContext.Death) resolves to
        // ROM_HERO_MORT.
        return _puzzleSubUnitsSoundContainers[subUnitCiv][subUnitType][context][RandomGenerator.Instance.Next(_puzzleSubUnitsSoundContainers[subUnitCiv][subUnitType][context].Length)];
    }

    /// <summary>
    /// Same two-pass pattern as the sub-unit getter but without logging. monsterID must be one of
    /// the twelve keys added in Awake.
    /// </summary>
    public AudioClip GetRandomContextualSoundForMonster(int monsterID, PuzzleSoundContext context)
    {
        // Example: monsterID 23 with PuzzleSoundContext.Strike resolves to MINO_ATT. If that array
        // holds four clips and Next(4) returns 0, MINO_ATT[0] is returned.
        return _puzzleMonstersSoundContainers[monsterID][context][RandomGenerator.Instance.Next(_puzzleMonstersSoundContainers[monsterID][context].Length)];
    }
}
