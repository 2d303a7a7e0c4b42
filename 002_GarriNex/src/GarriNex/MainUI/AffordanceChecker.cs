using System.Collections.Generic;
using A;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// What the user can do now with what the character has, for the screens' check marks: a
	/// better equipment than the worn one, an equipment with enchant materials at hand, a guardian
	/// recipe whose materials are all in the bag. Each cache rebuilds when the inventory's
	/// revision moved.
	/// </summary>
	public class AffordanceChecker
	{
		private static AffordanceChecker _instance;
		public static AffordanceChecker instance
		{
			get
			{
				if (_instance == null)
					_instance = new AffordanceChecker();
				return _instance;
			}
		}

		public static recipe_cache recipe_ref_cash = new recipe_cache();

		public cache_equipable_item_inventory equipable_item = new cache_equipable_item_inventory();
		public cache_essence_count essence_count = new cache_essence_count();

		// 상점을 본 뒤엔 상점 알림을 끈다
		public bool shop_checked;

		static PlayerCharacter GetCharacter()
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		}

		public void Update()
		{
			equipable_item.check_n_refresh();
			essence_count.check_n_refresh();
		}

		/// <summary>
		/// The caches are rebuilt at once (the inventory is in memory), so no refresh is left
		/// running after it.
		/// </summary>
		public void RefreshNow()
		{
			Update();
		}

		public bool IsRefreshing
		{
			get { return false; }
		}

		// 착용한 것보다 좋은 장비가 있는 부위 수
		// 유저의 가디언들 (가디언 튜토리얼의 옛 이름)
		public static GuardianManager _user_guardians
		{
			get { return GuardianManager.instance; }
		}

		// 무료 가디언 소환이 지금 되는지 (가디언 튜토리얼의 소환 단계가 본다): 이 버전의 소환 창은 포인트만
		// 보이고 소환이 없어서 늘 아니다
		public static bool IsFreeGuardianGachaAvailable()
		{
			return false;
		}

		// 진화할 수 있는 가디언: 강화가 다 찼고, 다음 등급이 있고, 같은 등급의 다른 가디언이 재료로 쉬고 있다
		public bool CheckGuardianEvolveMatEnough(Guardian g)
		{
			RefGuardian.RefGuardian_Record r = g.GetRefRecord();
			if (Guardian.CanReinforce(g) || RefGuardian.GetInstance().GetGuardianByEvolutionGroup(r.evolution_group, r.grade + 1) == null)
				return false;
			foreach (Guardian other in GuardianManager.instance.GetGuardians())
			{
				if (other.uid != g.uid && other.GetRefRecord().grade == r.grade && GuardianManager.instance.CheckUsable(other.uid) == null)
					return true;
			}
			return false;
		}

		public int GetUpperGradeEquipExistCount()
		{
			equipable_item.check_n_refresh();
			return equipable_item.CountUpperGradeEquipTypes();
		}

		// 강화할 수 있는 착용 장비 수
		public int CheckCanEnchantableCount()
		{
			equipable_item.check_n_refresh();
			PlayerCharacter pc = GetCharacter();
			int count = 0;
			if (pc == null)
				return 0;
			foreach (GameItem item in pc.GetInventory().GetEquippedBySlot().Values)
			{
				if (equipable_item.CanEnchant(item))
					count++;
			}
			return count;
		}

		// 수호영웅을 키울 정수(속성별)를 가진 수
		public int GetElementalGuardianCount()
		{
			int count = 0;
			foreach (RefEssence.RefEssence_Record essence in RefEssence.GetInstance()._table_data.Values)
			{
				count += essence_count.GetPieceCount(essence.item_ref);
			}
			return count;
		}

		// 속성·등급별 정수 수
		public int GetEssenceCount(int essence_type, int grade_type)
		{
			return essence_count.GetEssenceCount(essence_type, grade_type);
		}

		public void ShopOpned()
		{
			shop_checked = true;
		}

		/// <summary>
		/// The worn equipment by item type and what the bag holds beside it.
		/// </summary>
		public class cache_equipable_item_inventory
		{
			int revision = -1;
			int level;
			Dictionary<int, int> worn_grade = new Dictionary<int, int>();
			Dictionary<int, int> best_grade = new Dictionary<int, int>();
			bool has_enchant_material;
			Dictionary<int, int> unworn_count = new Dictionary<int, int>();

			// 갱신했으면 true
			public bool check_n_refresh()
			{
				PlayerCharacter pc = GetCharacter();
				if (pc == null || pc.GetInventory().revision == revision)
					return false;

				revision = pc.GetInventory().revision;
				level = pc.GetLevel();
				worn_grade.Clear();
				best_grade.Clear();
				has_enchant_material = false;
				unworn_count.Clear();

				Dictionary<short, GameItem> equips = pc.GetInventory().GetEquippedBySlot();
				foreach (GameItem item in equips.Values)
					worn_grade[item.item_type] = item.grade;

				foreach (GameItem item in pc.GetInventory().GetAllItems())
				{
					if (item.IsEnhanceConsumeItem())
						has_enchant_material = true;
					if (equips.ContainsValue(item))
						continue;
					unworn_count[item.item_type] = UnwornCount(item.item_type) + 1;
					if (!item.IsEquipment() || !item.IsUsableAt(level))
						continue;
					int grade;
					if (!best_grade.TryGetValue(item.item_type, out grade) || grade < item.grade)
						best_grade[item.item_type] = item.grade;
				}
				return true;
			}

			int WornGrade(int item_type)
			{
				int grade;
				return worn_grade.TryGetValue(item_type, out grade) ? grade : 0;
			}

			public int CountUpperGradeEquipTypes()
			{
				int count = 0;
				foreach (int item_type in best_grade.Keys)
				{
					if (IsExistUpperGradeEquip(item_type))
						count++;
				}
				return count;
			}

			public bool IsExistUpperGradeEquip(int item_type)
			{
				int grade;
				return best_grade.TryGetValue(item_type, out grade) && grade > WornGrade(item_type);
			}

			// 착용한 것보다 등급이 높은 장비
			public bool IsUpperGradeEquip(GameItem item)
			{
				return item.IsEquipment() && item.IsUsableAt(level) && item.grade > WornGrade(item.item_type);
			}

			int UnwornCount(int item_type)
			{
				int count;
				return unworn_count.TryGetValue(item_type, out count) ? count : 0;
			}

			// 강화 재료 (강화석, 아니면 입지 않은 같은 종류의 다른 장비) 가 있고 최대 강화가 아닌 장비
			public bool CanEnchant(GameItem item)
			{
				int others = UnwornCount(item.item_type) - (GetCharacter().GetInventory().GetEquipItemFromUniqID(item.GetItemUid()) == null ? 1 : 0);
				return (has_enchant_material || others > 0) && item.IsEquipment() && item.enchant_level < item.max_enchant_level;
			}
		}

		/// <summary>
		/// How many of each item the bag holds, for the guardian recipes' materials.
		/// </summary>
		public class cache_essence_count
		{
			int revision = -1;
			// 센 가방과 그 revision (캐릭터를 다시 받으면 가방이 바뀐다)
			CharacterItems inventory;
			int inventory_revision;
			Dictionary<int, int> counts = new Dictionary<int, int>();

			// 가방이 바뀔 때마다 바뀐다 (보드가 다시 그릴 때를 안다)
			public int Revision
			{
				get
				{
					check_n_refresh();
					return revision;
				}
			}

			public bool check_n_refresh()
			{
				PlayerCharacter pc = GetCharacter();
				if (pc == null || (pc.GetInventory() == inventory && pc.GetInventory().revision == inventory_revision))
					return false;

				inventory = pc.GetInventory();
				inventory_revision = inventory.revision;
				++revision;
				counts.Clear();
				foreach (GameItem item in pc.GetInventory().GetAllItems())
				{
					int n;
					counts.TryGetValue(item.item_ref_id, out n);
					counts[item.item_ref_id] = n + item.GetCount();
				}
				return true;
			}

			public int GetPieceCount(int item_ref_id)
			{
				check_n_refresh();
				int n;
				return counts.TryGetValue(item_ref_id, out n) ? n : 0;
			}

			public int GetEssenceCount(int essence_type, int grade_type)
			{
				return GetPieceCount(RefEssence.GetRef(grade_type, essence_type).item_ref);
			}

			// 재료 조각(300)과 정수가 모두 충분한가
			public bool IsBuildabeRecipe(RefGuardianRecipe.RefGuardianRecipe_Record recipe)
			{
				if (recipe == null)
					return false;
				foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record mat in RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe.ref_id))
				{
					int have = mat.material_type == 300
						? GetPieceCount(mat.material_ref_id)
						: GetEssenceCount(mat.material_type % 100, mat.material_type / 100);
					if (have < mat.material_count)
						return false;
				}
				return true;
			}

			/// <summary>
			/// A recipe as the evolution board lists it: the guardian it makes, whether the bag
			/// holds all its materials, and how many of its pieces the bag holds.
			/// </summary>
			public class RecipeBuildInfo
			{
				public RefGuardianRecipe.RefGuardianRecipe_Record recipe;
				public GuardianTableModel.GuardianRow target_guardian;
				public bool buildable;
				public int piece_count;
			}

			// 만드는 가디언이 가디언 표에 없는 레시피는 null
			public RecipeBuildInfo GetRecipeBuildInfo(RefGuardianRecipe.RefGuardianRecipe_Record recipe)
			{
				GuardianTableModel.GuardianRow target = GuardianTableModel.GetGuardian(recipe.target_guardian_ref_id);
				if (target == null)
					return null;

				RecipeBuildInfo info = new RecipeBuildInfo();
				info.recipe = recipe;
				info.target_guardian = target;
				info.buildable = IsBuildabeRecipe(recipe);
				foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record mat in RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe.ref_id))
				{
					if (mat.material_type == 300)
						info.piece_count += GetPieceCount(mat.material_ref_id);
				}
				return info;
			}
		}

		/// <summary>
		/// The guardian recipe that a guardian's pieces build: by the guardian, else by the piece
		/// item among the recipe's materials.
		/// </summary>
		public class recipe_cache
		{
			public RefGuardianRecipe.RefGuardianRecipe_Record GetRecipeRefByPiece(long guardian_ref_id)
			{
				foreach (RefGuardianRecipe.RefGuardianRecipe_Record recipe in RefGuardianRecipe.GetAllGuardianRecipes())
				{
					if (recipe.target_guardian_ref_id == guardian_ref_id)
						return recipe;
				}
				foreach (RefGuardianRecipe.RefGuardianRecipe_Record recipe in RefGuardianRecipe.GetAllGuardianRecipes())
				{
					foreach (RefGuardianRecipeMaterial.RefGuardianRecipeMaterial_Record material in RefGuardianRecipeMaterial.GetGuardianRecipeMaterials(recipe.ref_id))
					{
						if (material.material_type == 300 && material.material_ref_id == guardian_ref_id)
							return recipe;
					}
				}
				return null;
			}
		}
	}
}
