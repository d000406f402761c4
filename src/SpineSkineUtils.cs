using Spine.Unity;
using UnityEngine;

/// <summary>
/// Builds one combined Spine skin per character from named skins in the skeleton data. Later merges
/// overwrite earlier attachments that share a key, so the merge order below decides which part is
/// shown.
/// </summary>
public static class SpineSkineUtils
{
	// The id for the truck/helicopter base skin
	const string HELICOPTER_BASE_SKIN_ID = "figure-big2";
	/// <summary>
	/// Helicopter and truck skins combine a boss base with these vehicle skins.
	/// </summary>
	const string HELICOPTER_BASE_CHARACTER_SKIN_ID = "figure1";
	const string TRUCK_BASE_SKIN_ID = "figure-big1";

	/// <summary>
	/// Sets the helicopter skin on the skeleton animation.
	/// </summary>
	/// <param name="skeletonAnimation">Skeleton animation.</param>
	/// <param name="data">Skin Data describing which skins should be visible</param>
	public static void SetHelicopterSkin(SkeletonAnimation skeletonAnimation, CharacterSkinData data)
	{
		// FindSkin returns null for an unknown name, and MergeSkins would then throw, so every id
		// built here must exist in the skeleton data.
		Spine.Skin baseCharacter = skeletonAnimation.skeleton.data.FindSkin(GetBossSkin(data.region));

		// Build up the final skin on top of baseCharacter
		Spine.Skin mergedSkin = new Spine.Skin(baseCharacter.Name);
		MergeSkins(baseCharacter, mergedSkin);


		// Set Uniform
		Spine.Skin uniformSkin = skeletonAnimation.skeleton.data.FindSkin(GetUniformId(data.uniform));
		// Uniform goes on first, so the breast and helmet merged later win over it where
		// attachments overlap.
		MergeSkins(uniformSkin, mergedSkin);


		// Add helicopter specific skins
		Spine.Skin helicopterBase = skeletonAnimation.skeleton.data.FindSkin(HELICOPTER_BASE_SKIN_ID);
		MergeSkins(helicopterBase, mergedSkin);

		// Add the helicopter character
		Spine.Skin helicopterCharacter = skeletonAnimation.skeleton.data.FindSkin(HELICOPTER_BASE_CHARACTER_SKIN_ID);
		MergeSkins(helicopterCharacter, mergedSkin);

		// find the skin that depends on gender and uniform id
		string breastSkinId = string.Format("breast-{0}-{1}", GetStaffGender(HELICOPTER_BASE_CHARACTER_SKIN_ID), GetUniformIdShort(data.uniform));
		Spine.Skin breast = skeletonAnimation.skeleton.data.FindSkin(breastSkinId);
		MergeSkins(breast, mergedSkin);
		
		// Set Helmet
		string helmetId = GetHelmetId(CharacterHelmetId.Default, data.uniform);
		Spine.Skin helmetSkin = skeletonAnimation.skeleton.data.FindSkin(helmetId);
		MergeSkins(helmetSkin, mergedSkin);

		// Finally set the mergedSkin			
		skeletonAnimation.skeleton.SetSkin(mergedSkin); 
	}

	/// <summary>
	/// Sets the truck skin.
	/// </summary>
	/// <param name="skeletonAnimation">Skeleton animation.</param>
	/// <param name="data">Data.</param>
	public static void SetTruckSkin(SkeletonAnimation skeletonAnimation, CharacterSkinData data)
	{
		// Same steps as the helicopter but without the character and helmet skins.
		Spine.Skin baseCharacter = skeletonAnimation.skeleton.data.FindSkin(GetBossSkin(data.region));

		// Build up the final skin on top of baseCharacter
		Spine.Skin mergedSkin = new Spine.Skin(baseCharacter.Name);
		MergeSkins(baseCharacter, mergedSkin);


		// Set Uniform
		Spine.Skin uniformSkin = skeletonAnimation.skeleton.data.FindSkin(GetUniformId(data.uniform));
		MergeSkins(uniformSkin, mergedSkin);


		// Add truck specific skins
		Spine.Skin truckBase = skeletonAnimation.skeleton.data.FindSkin(TRUCK_BASE_SKIN_ID);
		MergeSkins(truckBase, mergedSkin);

		// Add a "breast" for trucks
		// find the skin that depends on gender and uniform id
		string breastSkinId = string.Format("breast-{0}-{1}", GetDriverGender(TRUCK_BASE_SKIN_ID), GetUniformIdShort(data.uniform));
		Spine.Skin breast = skeletonAnimation.skeleton.data.FindSkin(breastSkinId);
		MergeSkins(breast, mergedSkin);

		// Finally set the mergedSkin			
		skeletonAnimation.skeleton.SetSkin(mergedSkin); 
	}

	public static void SetStaffSkin(SkeletonAnimation skeletonAnimation, CharacterSkinData data)
	{
		SetStaffSkin(skeletonAnimation.skeleton, data);
	}
	
	public static void SetStaffSkin(Spine.Skeleton skeleton, CharacterSkinData data)
	{
		// The base comes from data.character here, not from the region, and that same id picks the
		// breast gender.
		Spine.Skin baseCharacter = skeleton.data.FindSkin(data.character);

		// Build up the final skin on top of baseCharacter
		Spine.Skin mergedSkin = new Spine.Skin(baseCharacter.Name);
		MergeSkins(baseCharacter, mergedSkin);

		// Set uniform
		Spine.Skin uniformSkin = skeleton.data.FindSkin(GetUniformId(data.uniform));
		MergeSkins(uniformSkin, mergedSkin);

		// Set Breast
		// find the skin that depends on gender and uniform id
		string breastSkinId = string.Format("breast-{0}-{1}", GetStaffGender(data.character), GetUniformIdShort(data.uniform));
		Spine.Skin breastSkin = skeleton.data.FindSkin(breastSkinId);
		MergeSkins(breastSkin, mergedSkin);
		
		// Set Helmet
		string helmetId = GetHelmetId(data.helmet, data.uniform);
		Spine.Skin helmetSkin = skeleton.data.FindSkin(helmetId);
		MergeSkins(helmetSkin, mergedSkin);
		
		// Finally set the mergedSkin			
		skeleton.SetSkin(mergedSkin); 
	}

	/// <summary>
	/// baseSkinId chooses both the base figure and the breast gender.
	/// </summary>
	public static void SetDriverSkin(SkeletonAnimation skeletonAnimation, CharacterSkinData data, string baseSkinId)
	{
		Spine.Skin baseCharacter = skeletonAnimation.skeleton.data.FindSkin(baseSkinId);

		// Build up the final skin on top of baseCharacter
		Spine.Skin mergedSkin = new Spine.Skin(baseCharacter.Name);
		MergeSkins(baseCharacter, mergedSkin);

		// Set Uniform
		Spine.Skin uniformSkin = skeletonAnimation.skeleton.data.FindSkin(GetUniformId(data.uniform));
		MergeSkins(uniformSkin, mergedSkin);

		// Set Breast
		// find the skin that depends on gender and uniform id
		string breastSkinId = string.Format("breast-{0}-{1}", GetDriverGender(baseSkinId), GetUniformIdShort(data.uniform));
		Spine.Skin breastSkin = skeletonAnimation.skeleton.data.FindSkin(breastSkinId);
		MergeSkins(breastSkin, mergedSkin);

		// Finally set the mergedSkin			
		skeletonAnimation.skeleton.SetSkin(mergedSkin); 
	}

	/// <summary>
	/// Boss gets only base and uniform; no breast or helmet skin is merged.
	/// </summary>
	public static void SetBossSkin(SkeletonAnimation skeletonAnimation, CharacterSkinData data)
	{
		Spine.Skin baseCharacter = skeletonAnimation.skeleton.data.FindSkin(GetBossSkin(data.region));
		
		// Build up the final skin on top of baseCharacter
		Spine.Skin mergedSkin = new Spine.Skin(baseCharacter.Name);
		MergeSkins(baseCharacter, mergedSkin);
		
		// Set Uniform
		Spine.Skin uniformSkin = skeletonAnimation.skeleton.data.FindSkin(GetUniformId(data.uniform));
		MergeSkins(uniformSkin, mergedSkin);
		
		// Finally set the mergedSkin			
		skeletonAnimation.skeleton.SetSkin(mergedSkin); 
	}

	/// <summary>
	/// Copies every attachment of skin into merged, replacing any entry with the same key.
	/// </summary>
	static private void MergeSkins(Spine.Skin skin, Spine.Skin merged)
	{
		foreach (System.Collections.Generic.KeyValuePair<Spine.Skin.AttachmentKeyTuple, Spine.Attachment> attachment in skin.Attachments)
		{
			merged.Attachments[attachment.Key] = attachment.Value;
		}
	}

	/// <summary>
	/// World and any unlisted region use figure-boss1; only Asia uses figure-boss2.
	/// </summary>
	static private string GetBossSkin(LocalizationRegionId id)
	{
		switch (id)
		{
			case LocalizationRegionId.World:
				return "figure-boss1";
			case LocalizationRegionId.Asia:
				return "figure-boss2";
			default:
				return "figure-boss1";
		}
	}

	/// <summary>
	/// None and unlisted values share uniform1, so a missing uniform still finds a skin.
	/// </summary>
	static private string GetUniformId(CharacterUniformId id)
	{
		switch (id)
		{
			case CharacterUniformId.None:
			case CharacterUniformId.Uniform1:
				return "uniform1";
			case CharacterUniformId.Uniform2:
				return "uniform2";
			case CharacterUniformId.Uniform3:
				return "uniform3";
			default:
				return "uniform1";
		}
	}
	
	/// <summary>
	/// Short code used inside composite ids; it must stay in step with GetUniformId.
	/// </summary>
	static private string GetUniformIdShort(CharacterUniformId id)
	{
		switch (id)
		{
		case CharacterUniformId.None:
		case CharacterUniformId.Uniform1:
			return "u1";
		case CharacterUniformId.Uniform2:
			return "u2";
		case CharacterUniformId.Uniform3:
			return "u3";
		default:
			return "u1";
		}
	}

	/// <summary>
	/// Only the listed staff figures are male; any other id, including an unknown one, gives
	/// "female".
	/// </summary>
	static private string GetStaffGender(string skinId)
	{
		switch (skinId)
		{
			case HELICOPTER_BASE_CHARACTER_SKIN_ID:
			case "figure2":
			case "figure3":
			case "figure7":
				return "male";

			default:
				// all female staffs
				return "female";
		}
	}

	/// <summary>
	/// Only figure-big2 and figure-big3 are male drivers.
	/// </summary>
	static private string GetDriverGender(string skinId)
	{
		switch (skinId)
		{
			case HELICOPTER_BASE_SKIN_ID:
			case "figure-big3":
				return "male";
				
			default:
				// all female staffs
				return "female";
		}
	}
	
	/// <summary>
	/// Unlisted, None and Default helmets follow the uniform, e.g. Uniform3 gives "helmet-u3";
	/// medal helmets ignore the uniform, e.g. Gold gives "helmet-gold".
	/// </summary>
	static private string GetHelmetId(CharacterHelmetId helmetId, CharacterUniformId uniformId)
	{
		switch (helmetId)
		{
			case CharacterHelmetId.None:
			case CharacterHelmetId.Default:
			default:
				return string.Format("helmet-{0}", GetUniformIdShort(uniformId));
			case CharacterHelmetId.Bronze:
				return string.Format("helmet-bronze");
			case CharacterHelmetId.Silver:
				return string.Format("helmet-silver");
			case CharacterHelmetId.Gold:
				return string.Format("helmet-gold");
		}
	}
}
