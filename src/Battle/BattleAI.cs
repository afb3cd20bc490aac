/*
 * Decides one unit's turn in battle. Evaluate picks a target among living enemies, then either
 * attacks from where the unit stands, rests, or chooses a tile to move to. Candidate tiles come
 * from GetPositionInfo, which filters generated points by battlefield bounds, range, height,
 * ground and NavMesh checks, line of sight and path cost. GetAvaliablePointInfo then keeps the
 * tiles from which a skill can reach the target and ranks them. Subclasses supply the attack and
 * heal scores used for targeting. Results are left in the Decision properties, and the raycast,
 * NavMesh hit and path fields are scratch state reused by every position query.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenratro.Utility;
using System.Linq;
using System;
using UnityEngine.AI;
using Fenratro.Data;
using MoreLinq;

namespace Fenratro.Battle
{
    public abstract class BattleAI : IBattleAI
    {
        /// <summary>
        /// 決策位置
        /// </summary>
        public Vector3 DecisionPosition { get; protected set; } = Vector3.zero;
        
        /// <summary>
        /// 決策技能
        /// </summary>
        public ISkillNode DecisionSkill { get; protected set; } = null;
        
        /// <summary>
        /// 決策目標
        /// </summary>
        public IBattleComponent DecisionTarget { get; protected set; } = null;

        /// <summary>
        /// Resized on every GetPositionInfo call, so its width and height always match the most
        /// recent range passed in.
        /// </summary>
        private MaskedRectPointGenerator pointGenerator;
        protected IBattleComponent unit;
        protected BattleController controller;

        /// <summary>
        /// Scratch outputs for the ground raycast and NavMesh sampling in GetPositionInfo; each
        /// candidate point overwrites them, so they only hold meaningful values inside that loop.
        /// </summary>
        private NavMeshHit navMeshHit;
        private RaycastHit raycastHit;
        private NavMeshPath path;

        public BattleAI(IBattleComponent unit, BattleController controller)
        {
            this.unit = unit;
            this.controller = controller;
            this.pointGenerator = new MaskedRectPointGenerator();
            // Allocated once and refilled by each NavMesh.CalculatePath call during position
            // evaluation.
            this.path = new NavMeshPath();
        }

        /// <summary>
        /// The default strategy reports Attack whatever the enemy and ally lists contain;
        /// subclasses may override it to inspect them.
        /// </summary>
        public virtual AIStatus GetStatus(IEnumerable<IBattleComponent> enemys, IEnumerable<IBattleComponent> allys)
        {
            return AIStatus.Attack;
        }

        /// <summary>
        /// 取得目前單位技能射程總和
        /// </summary>
        public (float, float) GetAttackRange()
        {
            (float, float) range = (float.MaxValue, float.MinValue);
            
            // Only enemy-targeting skills with a selector count, and the result is the smallest
            // minimum and largest maximum among them: (1,3) and (2,6) give (1,6). With none, it
            // stays (float.MaxValue, float.MinValue), and SkillRangeAdd is not included here.
            for (int i = 0; i < unit.Skills.Count; ++i)
            {
                if (unit.Skills[i].AffectedType == Affected.Enemy && unit.Skills[i].Selector != null)
                {
                    (float, float) r = unit.Skills[i].Selector.GetAttackRange();
                    if (r.Item1 < range.Item1) range.Item1 = r.Item1;
                    if (r.Item2 > range.Item2) range.Item2 = r.Item2;
                }
            }

            return range;
        }

        protected abstract float GetAttackScore(IBattleComponent target);

        protected abstract float GetHealScore(IBattleComponent target);

        public virtual Decision Evaluate()
        {
            (float min, float max) = GetAttackRange();
            // Only the upper bound gets the unit's range bonus; the lower bound stays as the
            // skills define it.
            max += unit.SkillRangeAdd;

            // Materialized once, so GetTarget's scoring pass and its nearest-target fallback
            // enumerate the same snapshot of living enemies.
            IBattleComponent[] enemys = GetEnemys().ToArray();
            IBattleComponent target = GetTarget(enemys);
            // Stored before the null check, so a Rest for lack of a target leaves DecisionTarget
            // null.
            DecisionTarget = target;

            if (target == null)//找不到攻擊目標可能是被隱形了
            {
                return Decision.Rest;
            }

            //目標距離
            float dis = target.Position.HorizontalDistance(unit.Position);
            IEnumerable<ISkillNode> attack = GetAttackSkills();

            bool visible = controller.CanSeen(unit, target);

            // When the target is in reach and in sight, the unit acts from where it stands and
            // does not move this turn. It rests if no affordable skill fits the exact distance.
            if (dis <= max && visible)
            {
                // Full current AP is available because no movement is spent, and skills are tried
                // strongest first.
                ISkillNode firstAvaliableSkill = GetFirstAvaliableSkill(attack, unit.AP, dis, target);

                //判定可以攻擊的情形 : 現在的距離在技能最小射程之外, 到技能最大射程之內 且 剩餘AP足夠使用技能
                //選擇的技能必須是對敵人有傷害效果的技能
                if (firstAvaliableSkill != null
                    && firstAvaliableSkill.Selector.RangeCast(unit, target))
                {
                    // DecisionSkill is only assigned on this path; a Move decision leaves the
                    // previously stored skill in place.
                    DecisionSkill = firstAvaliableSkill;
                    DecisionPosition = target.Position;
                    return Decision.Attack;
                }
                else//如果無法攻擊則休息
                {
                    return Decision.Rest;
                }
            }

            //取得所有可以站的位置供評估
            var allPositionInfo = GetPositionInfo((min, max), target);

            Logger.Log($"{min} ~ {max} 範圍內有 {allPositionInfo.Count} 個點可以站立");

            // With no reachable tile in range, the unit still heads straight for the target's
            // position.
            if (allPositionInfo.Count == 0)
            {
                Logger.Log("無可行走的點 !!");
                DecisionPosition = target.Position;
                return Decision.Move;
            }

            try
            {
                // First() on an empty ranking throws InvalidOperationException, which happens when
                // no candidate tile leaves a skill both in range and castable. The catch turns
                // that, or any error thrown by the selectors, into a Rest.
                var sorted = GetAvaliablePointInfo(allPositionInfo, attack, target);
                PointInfo f = sorted.First();
                DecisionPosition = f.position;
            }
            catch (Exception e)
            {
                Logger.LogError($"戰鬥 AI 發生錯誤，{unit} 休息一回合");
                Logger.LogError(e);
                return Decision.Rest;
            }

            return Decision.Move;
        }

        public virtual void OnEvent(BattleEventType eventType, params object[] args) { }

        /// <summary>
        /// Filtered lazily over controller.Unit, so each enumeration re-reads current HP.
        /// </summary>
        public virtual IEnumerable<IBattleComponent> GetEnemys()
        {
            /**
             *  取得所有還活著的敵人
             */
            return controller.Unit.Where(target =>
            {
                return target.IsEnemy(unit) && target.HP > 0;
            });
        }

        /// <summary>
        /// Living units that IsEnemy does not flag, evaluated lazily like GetEnemys.
        /// </summary>
        public virtual IEnumerable<IBattleComponent> GetAllys()
        {
            return controller.Unit.Where(target =>
            {
                return !target.IsEnemy(unit) && target.HP > 0;
            });
        }

        //取得預計攻打的目標
        public IBattleComponent GetTarget() => GetTarget(GetEnemys());

        /// <summary>
        /// 從目標中取得分數最高的敵人。如果都沒有分數則取最近的目標
        /// </summary>
        /// <param name="enemys"></param>
        /// <returns></returns>
        public virtual IBattleComponent GetTarget(IEnumerable<IBattleComponent> enemys)
        {
            // Targets scoring zero or less are discarded, and ties keep input order because
            // OrderByDescending is stable. If nothing scores above zero, the horizontally nearest
            // enemy is taken instead.
            return enemys.Select(target => new { target, score = GetAttackScore(target) })
                        .Where(a => a.score > 0f)
                        .OrderByDescending(a => a.score)
                        .Select(a => a.target)
                        .FirstOrDefault() 
                        ?? GetNearestTarget(enemys);
        }

        protected IBattleComponent GetNearestTarget(IEnumerable<IBattleComponent> enemy)
        {
            // Horizontal distance ignores height differences between the two units.
            return enemy.MinBy(target => target.Position.HorizontalDistance(unit.Position));
        }

        public IEnumerable<PointInfo> GetAvaliablePointInfo(IList<PointInfo> points, IEnumerable<ISkillNode> skills, IBattleComponent target)
        {
            // For each tile, the strongest skill is chosen that is affordable with the AP left
            // after moving and reaches the target from that distance. The tile survives only if
            // that skill's raw range, without radius or bonus, also contains the distance and
            // RangeCast from the tile succeeds. Survivors are ranked by the skill's BasicAttack
            // (highest first), then total AP spent (lowest first), then distance to the target
            // (farthest first).
            return from info in points
                   select new { info, s = GetFirstAvaliableSkill(skills, info.remainAP, info.distanceToEnemy, target) }
                   into a
                   where a.s != null && a.s.Selector != null
                        && a.info.distanceToEnemy.Between(a.s.Selector.GetAttackRange())
                        && a.s.Selector.RangeCast(a.info.position, unit.SkillRangeAdd, target.Position, target.Radius)
                   select SetAttackSkill(a.info, a.s) into info
                   orderby info.skill.BasicAttack descending, info.totalCostAP, info.distanceToEnemy descending
                   select info;
        }

        private PointInfo SetAttackSkill(PointInfo info, ISkillNode skill)//用於設定最終目標技能是甚麼
        {
            info.skill = skill;
            // Total cost is the AP spent walking plus the skill's cost. With 10 AP, 7 remaining
            // after the move and a 4-AP skill, totalCostAP is 3 + 4 = 7.
            info.totalCostAP = skill == null 
                ? unit.AP - info.remainAP 
                : (skill.ActionPointCost + (unit.AP - info.remainAP));
            return info;
        }

        public IList<PointInfo> GetPositionInfo((float min, float max) range, 
                                                IBattleComponent target, 
                                                PointInfoModifyFunc infoModifyFunc = null)
        {
            
            // The side length is twice the maximum range, so max 5 gives a 10 by 10 area.
            pointGenerator.Width = pointGenerator.Height = range.max * 2f;
            List<PointInfo> points = new List<PointInfo>();
            var v = pointGenerator.GetPoints(target.Position);
            Logger.Log($"Points { v.Count()}");
            foreach (Vector3 top in v)
            {
                //檢查是否在地圖邊界之內
                if (top.HorizontalDistance(controller.Config.Position) > controller.Config.Radius)
                    continue;

                //檢查是否在安全範圍(最小攻擊距離) 以及 是否超過可射程(最大攻擊範圍)
                float dis = target.Position.HorizontalDistance(top);
                // Distance to the target must fall within the requested range, and the
                // straight-line distance from the unit within MaxMoveRange. This is a cheap
                // pre-check before any raycast or path work.
                if (!dis.Between((range.min, range.max)) || unit.Position.HorizontalDistance(top) > unit.MaxMoveRange)
                    continue;

                //檢查是否有同樣的高度
                if (Mathf.Abs(top.y - target.Position.y) > 2f)
                    continue;

                //檢查是否在NavMesh的區域內
                if (Physics.Raycast(top + Vector3.up * 3f,
                                    Vector3.down,
                                    out raycastHit,
                                    10f,
                                    controller.GroundMask,
                                    QueryTriggerInteraction.Ignore)
                    && NavMesh.SamplePosition(raycastHit.point, out navMeshHit, 0.25f, 1))
                {
                    //最終檢查是否在NavMesh上
                    Vector3 x = raycastHit.point - navMeshHit.position;
                    // Only the horizontal gap matters here: the sampled NavMesh point must lie
                    // within 0.1 of the ground hit, otherwise the point is skipped.
                    x.y = 0f;
                    if (x.magnitude > 0.1f) continue;

                    //檢查是否可以移動
                    dis = unit.Position.HorizontalDistance(navMeshHit.position);
                    // Reachability needs three things: the NavMesh point within MaxMoveRange, a
                    // clear line at capsule height from the tile to the target, and a complete
                    // path. Partial paths are rejected.
                    if (dis <= unit.MaxMoveRange
                        && controller.CanSeen(top + Vector3.up * GameConfig.NpcCapsuleHeight, 
                                              target.Position + Vector3.up * GameConfig.NpcCapsuleHeight)
                        && NavMesh.CalculatePath(unit.Position, navMeshHit.position, 1, path) 
                        && path.status == NavMeshPathStatus.PathComplete)
                    {
                        //計算是否需要消耗大量的行動力
                        dis = path.corners.HorizontalMagnitude();
                        // Walking cost rounds up, so a 5.2-long path with MoveRangePerAP 2 costs
                        // ceil(2.6) = 3 AP.
                        int costAP = Mathf.CeilToInt(dis / unit.MoveRangePerAP);

                        // Distance to the enemy is measured from the ground hit point, which is
                        // also the stored position, not from the NavMesh point.
                        dis = raycastHit.point.HorizontalDistance(target.Position);

                        PointInfo info = new PointInfo
                        {
                            position = raycastHit.point,
                            remainAP = unit.AP - costAP,
                            distanceToEnemy = dis
                        };

                        // The optional callback can adjust each point by reference before it is
                        // stored.
                        if (infoModifyFunc != null)
                            infoModifyFunc.Invoke(ref info);
                        points.Add(info);
                    }
                }
            }
            return points;
        }

        public IEnumerable<ISkillNode> GetAttackSkills()
        {
            // Keeps enemy-targeting skills the unit can pay for and wield; MoveSelector skills
            // must also be affordable in mana. They are sorted by BasicAttack, strongest first,
            // and that order is what makes GetFirstAvaliableSkill pick the strongest fitting
            // skill.
            return from s in unit.Skills
                   where s.ActionPointCost <= unit.AP
                            && unit.WeaponCheck(s.HurtType)
                            && !(s.Selector is MoveSelector && s.ManaCost > unit.MP)
                            && s.AffectedType == Affected.Enemy
                   orderby s.BasicAttack descending
                   select s;
        }

        public IEnumerable<ISkillNode> GetHealSkills()
        {
            // Same filter with the affected type inverted, covering every skill not aimed at
            // enemies.
            return from s in unit.Skills
                   where s.ActionPointCost <= unit.AP
                            && unit.WeaponCheck(s.HurtType)
                            && !(s.Selector is MoveSelector && s.ManaCost > unit.MP)
                            && s.AffectedType != Affected.Enemy
                   orderby s.BasicAttack descending
                   select s;
        }

        public ISkillNode GetFirstAvaliableSkill(IEnumerable<ISkillNode> orderedSkills, int remainAP, float distance, IBattleComponent target)
        {
            foreach (var skill in orderedSkills)
            {
                if (skill.ActionPointCost <= remainAP && skill.Selector != null)
                {
                    (float min, float max) a = skill.Selector.GetAttackRange();
                    // The window is widened by the target's radius at both ends and by the unit's
                    // range bonus at the top. A (1, 3) skill against a target of radius 0.5 with a
                    // bonus of 1 checks the distance against (1.5, 4.5).
                    a.min += target.Radius;
                    a.max += unit.SkillRangeAdd + target.Radius;
                    if (distance.Between(a))
                    {
                        return skill;
                    }
                }
            }
            // Null when no skill is both affordable and in range, which callers treat as no
            // attack.
            return null;
        }

        protected IEnumerable<ISkillNode> GetSkills(Func<ISkillNode, float> func)
        {
            // Drops skills scoring zero or less, and those the unit cannot pay for in AP or use
            // with its weapon. The rest come highest score first.
            return unit.Skills.Select(s => new { s, score = func(s) })
                    .Where(a => a.score > 0f && a.s.ActionPointCost <= unit.AP && unit.WeaponCheck(a.s.HurtType))
                    .OrderByDescending(a => a.score)
                    .Select(a => a.s);
        }

        public virtual float GetAttackSkillScore(ISkillNode skill)
        {
            /**
             * 判斷先後優先度使用，並回傳分數以便於對最佳解加分
             */
            if (skill.AffectedType != Affected.Enemy) return 0f;
            // Used as the scoring function for GetSkills, this keeps only enemy-targeting skills
            // and ranks them by BasicAttack.
            return skill.BasicAttack;
        }

        public virtual float GetHealSkillScore(ISkillNode skill)
        {
            // Mirror of the attack score: non-enemy skills score by BasicAttack, and enemy skills
            // score zero.
            if (skill.AffectedType == Affected.Enemy) return 0f;
            return skill.BasicAttack;
        }

        #region Assist Function

        /// <summary>
        /// 取得技能攻擊範圍
        /// </summary>
        protected (float, float) GetSkillRange(IEnumerable<ISkillNode> skills)
        {
            (float min, float max) range = (float.MaxValue, float.MinValue);
            // With no skills the result is (float.MaxValue, float.MinValue + SkillRangeAdd).
            // Unlike GetAttackRange, every skill's selector is read here, so each skill passed in
            // needs one.
            foreach (var s in skills)
            {
                (float min, float max) r = s.Selector.GetAttackRange();
                if (range.min > r.Item1) range.min = r.Item1;
                if (range.max < r.Item2) range.max = r.Item2;
            }
            range.max += unit.SkillRangeAdd;
            return range;
        }

        /// <summary>
        /// 取得所有技能的射程，並整併技能範圍相交的部份
        /// </summary>
        /// <param name="skills"></param>
        /// <returns></returns>
        protected List<(float, float)> GetSkillRanges(IEnumerable<ISkillNode> skills)
        {
            List<(float, float)> ranges = new List<(float, float)>();
            foreach (var s in skills)
            {
                (float min, float max) r = s.Selector.GetAttackRange();
                r.max += unit.SkillRangeAdd;
                ranges.Add(r);
            }

            // Sorting by minimum means overlapping ranges only ever need merging with their
            // neighbour.
            ranges.Sort((a, b) => { return a.Item1.CompareTo(b.Item1); });

            bool not_completed = true;

            // The outer loop repeats until a full pass makes no merge.
            while (not_completed)
            {
                not_completed = false;
                for (int i = 0; i < ranges.Count - 1; ++i)
                {
                    (float min, float max) r1 = ranges[i], r2 = ranges[i + 1];
                    // This is an overlap test where touching ends also merge. After a merge i
                    // steps back, so the widened range is compared with its new neighbour:
                    // (0,3),(2,5),(7,9) becomes (0,5),(7,9).
                    if (r1.max >= r2.min && r2.max >= r1.min)
                    {
                        ranges[i] = (Mathf.Min(r1.min, r2.min), Mathf.Max(r1.max, r2.max));
                        not_completed = true;
                        ranges.RemoveAt(i + 1);
                        --i;
                    }
                }
            }
            return ranges;
        }
        #endregion
    }
}
