/*
 * Decides which battle units a skill touches and whether a target is within cast range. Each
 * Collect scans the unit list, writes hits into the caller's overlaps array and returns how many
 * it wrote, so the array must have room for every possible hit. Single-target selectors keep only
 * the first unit whose radius holds hitPoint, while the circle, sector and rectangle selectors
 * gather every unit in their area. The charge and blink selectors also pick a NavMesh destination.
 */
using Fenratro.Battle;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.AI;

namespace Fenratro.Data
{
    /// <summary>
    /// Base single-target selector; Range and MinRange are virtual so that shapes can map them onto
    /// their own fields.
    /// </summary>
    [Serializable]
    public class UnitSelector
    {
        [DisplayName("偏移位置")]
        public Vector3 Position { get; set; }

        [DisplayName("範圍 (單體技用)")]
        public virtual float Range { get; set; } = 2;

        [DisplayName("最小範圍 (單體技無用)")]
        public virtual float MinRange { get; set; } = 0;

        /// <summary>
        /// 偵測技能範圍中的單位
        /// </summary>
        /// <param name="center">技能位置</param>
        /// <param name="hitPoint">目標位置</param>
        /// <param name="units">可以用計算的單位</param>
        /// <param name="overlaps">符合的單位</param>
        /// <param name="extraRange">技能範圍的額外增加距離 (大附魔技用)</param>
        /// <returns>符合的數量</returns>
        public virtual int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange = 0)
        {
            // Takes the first unit in list order whose footprint contains hitPoint and that also
            // passes the height and range tests; a unit under hitPoint that fails those tests lets
            // the scan continue. Example: Range 2 and a unit of radius 1 at 3 from center gives 3
            // - 1 = 2, which is not over 2, so the unit is hit.
            for (int i = 0; i < units.Count; i++)
            {
                float dist = hitPoint.HorizontalDistance(units[i].Position);
                // 判斷 hitPoint 是否在單位的範圍內
                if (dist <= units[i].Radius)
                {
                    // 判斷是否在 攻擊座標.y + 2 以外
                    if (Math.Abs(units[i].Position.y - center.y) > 2)
                        continue;

                    dist = units[i].Position.HorizontalDistance(center);
                    // Dropped when even its far edge lies inside MinRange.
                    if (dist + units[i].Radius < MinRange)
                        continue;
                    // Dropped when its near edge lies beyond Range plus extraRange.
                    if (dist - units[i].Radius > Range + extraRange)
                        continue;
                    // Only slot 0 is written, so an array of length one is enough here.
                    overlaps[0] = units[i];
                    return 1;
                }
            }
            return 0;
        }

        public virtual bool RangeCast(IBattleComponent from, IBattleComponent to)
        {
            return RangeCast(from.Position, from.SkillRangeAdd, to.Position, to.Radius);
        }

        /// <summary>
        /// Accepts when the centres are at most Range + extra + radius apart horizontally and the
        /// target's far edge reaches MinRange. Example: Range 3, extra 1, radius 0.5 and MinRange 1
        /// accept distances from 0.5 to 4.5.
        /// </summary>
        public virtual bool RangeCast(Vector3 from, float exrta, Vector3 to, float radius)
        {
            // 是否在高度誤差之外
            if (Math.Abs(from.y - to.y) > 2)
            {
                return false;
            }

            var dist = from.HorizontalDistance(to);
            return (dist <= Range + exrta + radius)
                && (dist + radius >= MinRange);
        }

        public virtual (float min, float max) GetAttackRange()
        {
            return (MinRange, Range);
        }
    }

    /// <summary>
    /// Collects nothing, so only the range checks inherited from UnitAirSelector have any effect.
    /// </summary>
    public class MoveSelector : UnitAirSelector
    {
        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange = 0)
        {
            return 0;
        }
    }

    /// <summary>
    /// Ring-shaped area between MinRadius and MaxRadius; Range and MinRange read those radii, and a
    /// value stored through the inherited setters is not what these getters return.
    /// </summary>
    public class CircleSelector : UnitSelector
    {
        [DisplayName("最小半徑")]
        public float MinRadius { get; set; }

        [DisplayName("最大半徑")]
        public float MaxRadius { get; set; }

        public override float Range => MaxRadius;

        public override float MinRange => MinRadius;

        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange = 0)
        {
            // hitPoint plays no part here; extraRange widens only the outer radius.
            return Collect(center, hitPoint, units, overlaps, (MaxRadius + extraRange, MinRadius));
        }

        /// <summary>
        /// Multi-target scan that keeps every unit passing both tests, packed from slot 0, so
        /// overlaps needs room for up to units.Count entries.
        /// </summary>
        protected virtual int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, 
            IBattleComponent[] overlaps, (float max, float min) range)
        {
            int count = 0;
            for (int i = 0; i < units.Count; i++)
            {
                float maxDist = units[i].Radius + range.max;
                // 判斷是否在 攻擊座標.y + 2 以外
                if (Math.Abs(units[i].Position.y - center.y) > 2)
                    continue;

                var dist = units[i].Position.HorizontalDistance(center);
                // Both bounds add the unit's radius, so partial overlap counts. MinRadius 1,
                // MaxRadius 3 and a unit of radius 0.5 accept centre distances above 0.5 and up to
                // 3.5. The lower bound is strict.
                float minDist = range.min - units[i].Radius;
                if (dist <= maxDist && dist > minDist)
                {
                    overlaps[count] = units[i];
                    count++;
                }
            }
            return count;
        }

    }

    /// <summary>
    /// Circle whose centre slides from center toward hitPoint by at most MinRadius; here MinRadius
    /// is that travel distance, not an inner ring.
    /// </summary>
    public class MovableCircleSelector : CircleSelector
    {
        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange = 0)
        {
            Vector3 direction = hitPoint - center;
            direction.y = 0;
            // Example: center (0,0,0), hitPoint (5,1,0) and MinRadius 2 give direction (2,0,0) and
            // moveTo (2,1,0), so the height test then uses hitPoint's y.
            direction = Vector3.ClampMagnitude(direction, MinRadius);

            Vector3 moveTo = center + direction;
            moveTo.y = hitPoint.y;
            return base.Collect(moveTo, Vector3.zero, units, overlaps, (MaxRadius + extraRange, 0));
        }

        public override bool RangeCast(IBattleComponent from, IBattleComponent to)
        {
            // Ignores height, SkillRangeAdd and target radius: the target's centre must lie within
            // the travel distance plus the area radius.
            return from.Position.HorizontalDistance(to.Position) <= MaxRadius + MinRadius;
        }
    }

    /// <summary>
    /// Sector selector: candidates from the circle test are filtered by a wedge of Degree degrees
    /// centred on the direction from center to hitPoint.
    /// </summary>
    public class SegmentSelector : CircleSelector
    {
        [DisplayName("方向")]
        public float Direction { get; set; }
        [DisplayName("角度")]
        public float Degree { get; set; }

        /// <summary>
        /// This parameter has no default, so calls made through a SegmentSelector-typed reference
        /// must pass extraRange.
        /// </summary>
        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange)
        {
            int count = 0;
            // The first pass reuses the ring test. The loop below then moves survivors to the
            // front of overlaps; count never passes i, so it only overwrites entries already read.
            int found_count = base.Collect(center, hitPoint, units, overlaps, extraRange);
            Vector3 segment = (hitPoint - center).normalized * MaxRadius;
            Vector3 right = Quaternion.Euler(0, Degree * 0.5f, 0) * segment;
            // Each boundary is the forward vector turned by half of Degree about the Y axis, so
            // Degree 90 puts them 45 degrees to either side. If hitPoint equals center, both
            // boundaries collapse onto center.
            Vector3 left = Quaternion.Euler(0, Degree * -0.5f, 0) * segment;
            for (int i = 0; i < found_count; i++)
            {
                var target = overlaps[i];
                bool onRight = target.Position.OnRightSide(center, center + left);
                bool onLeft = !target.Position.OnRightSide(center, center + right);
                // A unit is inside the wedge when, as OnRightSide reports, it is right of the left
                // boundary and not right of the right one. If it fails one side, it is still kept
                // when that boundary lies within its radius.
                if (onRight && onLeft)
                {
                    // 兩邊都在放行
                    overlaps[count++] = target;
                }
                else if (!onRight)
                {
                    // 是否在右邊角度的距離上
                    if (target.Position.ToEdgeDistance(center, center + left) <= target.Radius)
                    {
                        overlaps[count++] = target;
                    }
                }
                else if (!onLeft)
                {
                    // 是否在左邊角度的距離上
                    if (target.Position.ToEdgeDistance(center, center + right) <= target.Radius)
                    {
                        overlaps[count++] = target;
                    }
                }

            }
            return count;
        }
    }

    /// <summary>
    /// Rectangle that starts at MinLength and ends at MaxLength + extraRange along the direction
    /// from center to hitPoint, Width wide.
    /// </summary>
    public class RectangleSelector : UnitSelector
    {
        [DisplayName("最小長度")]
        public float MinLength { get; set; }

        [DisplayName("最大長度")]
        public float MaxLength { get; set; }

        [DisplayName("方向")]
        public float Direction { get; set; }

        [DisplayName("寬度")]
        public float Width { get; set; }

        public override float Range => MaxLength;

        public override float MinRange => MinLength;

        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units, IBattleComponent[] overlaps, int extraRange)
        {
            int count = 0;
            Vector3 forward = (hitPoint - center).normalized;
            forward.y = 0;
            // y is zeroed after normalizing, so the vector is normalized again to stay a unit
            // vector on the ground plane; a hitPoint straight above center leaves it zero.
            forward.Normalize();
            Vector3 min = center + forward * MinRange;
            Vector3 max = center + forward * (Range + extraRange);
            Vector3 right = forward.Right().normalized * Width * 0.5f;
            // The corners are listed in perimeter order, and pointInRect depends on this winding.
            // Example: forward +z from the origin, MinLength 1, MaxLength 5 and Width 2 put the
            // corners at x = ±1 with z = 1 and z = 5.
            Vector3[] rectCorner = new Vector3[] {
                min + right, min - right, max - right, max + right
            };
            Debug.DrawLine(rectCorner[0], rectCorner[1]);
            Debug.DrawLine(rectCorner[2], rectCorner[3]);
            for (int i = 0; i < units.Count; i++)
            {
                // The overlap test runs first; the height filter then drops units more than 2 from
                // center's y.
                if (intersect(units[i].Position, units[i].Radius, rectCorner))
                {
                    // 判斷是否在 攻擊座標.y + 2 以外
                    if (Math.Abs(units[i].Position.y - center.y) > 2)
                        continue;

                    overlaps[count++] = units[i];
                }
            }
            return count;

            bool intersect(Vector3 circleCenter, float radius, Vector3[] rectCorner)
            {
                // Moves the circle onto the rectangle's plane so that a height gap cannot skew the
                // flat test.
                circleCenter.y = rectCorner[0].y;
                // A hit when the centre is inside or any edge passes within the radius, which also
                // catches circles reaching in from outside.
                return
                    pointInRect(circleCenter, rectCorner) ||
                    intersectCircle(circleCenter, radius, rectCorner[0], rectCorner[1]) ||
                    intersectCircle(circleCenter, radius, rectCorner[1], rectCorner[2]) ||
                    intersectCircle(circleCenter, radius, rectCorner[2], rectCorner[3]) ||
                    intersectCircle(circleCenter, radius, rectCorner[3], rectCorner[0]);
            }

            bool intersectCircle(Vector3 circleCenter, float radius, Vector3 i, Vector3 j)
            {
                return (circleCenter.ToEdge(i, j) - circleCenter).sqrMagnitude <= radius * radius;
            }

            bool pointInRect(Vector3 p, Vector3[] rectCorner)
            {
                return
                    rectCorner[0].OnRightSide(rectCorner[1], p) &&
                    rectCorner[1].OnRightSide(rectCorner[2], p) &&
                    rectCorner[2].OnRightSide(rectCorner[3], p) &&
                    rectCorner[3].OnRightSide(rectCorner[0], p);
            }
        }
    }

    /// <summary>
    /// 衝鋒技，只能選目標為圓心
    /// </summary>
    public class ChargeSelector : RectangleSelector
    {
        /// <summary>
        /// 確認衝鋒位置
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="target"></param>
        /// <param name="visibilityChecker"></param>
        /// <param name="position"></param>
        /// <param name="mask">可走的 area</param>
        /// <returns></returns>
        public bool CheckChargePosition(IBattleComponent attacker, IBattleComponent target, Func<IBattleComponent, Vector3, bool> visibilityChecker,
            out Vector3 position, int mask = 1)
        {
            // 判斷目標在距離內，和正面
            Vector3 targetDir = target.Position - attacker.Position;
            // Flattening before normalizing keeps the charge point at Range on the ground; a
            // target straight above or below leaves the direction zero.
            targetDir.y = 0;
            targetDir.Normalize();
            // 朝向目標正面
            Vector3 position_i = attacker.Position + targetDir * Range;

            // Snaps the ideal point to the nearest NavMesh position within 4 units, on the areas
            // in mask.
            bool found = NavMesh.SamplePosition(position_i, out NavMeshHit hit, 4f, mask);
            if (found)
            {
                if (visibilityChecker(attacker, hit.position))
                {
                    position = hit.position;
                    return true;
                }

                // 找尋最靠近的 position
                Vector3 origin = hit.position;
                int count = 20;
                // Each pass casts a NavMesh ray from the snapped point toward the ideal one. It
                // then breaks when the stop point is farther than Range from the attacker, or
                // otherwise returns that point.
                while(count-- > 0 & found)
                {
                    found = NavMesh.Raycast(origin, position_i, out hit, mask);
                    if (hit.position.HorizontalDistance(attacker.Position) > Range)
                    {
                        break;
                    }
                    
                    position = hit.position;
                    return true;
                }
            }
            else
            {
                Logger.LogError("衝鋒點不再 NavMesh 上 !!");
            }

            // On failure position is zero, so callers must check the return value first.
            position = Vector3.zero;
            return false;
        }
    }

    /// <summary>
    /// Single-target selector with no height test in Collect or RangeCast.
    /// </summary>
    [Serializable]
    public class UnitAirSelector : UnitSelector
    {
        public override int Collect(Vector3 center, Vector3 hitPoint, IList<BattleUnit> units,
            IBattleComponent[] overlaps, int extraRange = 0)
        {
            for (int i = 0; i < units.Count; i++)
            {
                float dist = hitPoint.HorizontalDistance(units[i].Position);

                // 判斷 hitPoint 是否在單位的範圍內
                if (dist > units[i].Radius)
                {
                    continue;
                }
                
                dist = units[i].Position.HorizontalDistance(center);
                // 在最小距離內
                if (dist + units[i].Radius < MinRange)
                {
                    continue;
                }
                // 到單位的距離大於 技能距離
                if (dist - units[i].Radius > Range + extraRange)
                {
                    continue;
                }

                overlaps[0] = units[i];
                return 1;
            }

            return 0;
        }

        public override bool RangeCast(Vector3 from, float exrta, Vector3 to, float radius)
        {
            var dist = from.HorizontalDistance(to);
            return (dist <= Range + exrta + radius) && (dist + radius >= MinRange);
        }

        public override (float min, float max) GetAttackRange()
        {
            return (MinRange, Range);
        }
    }

    /// <summary>
    /// 隱身、閃現、遷躍
    /// </summary>
    public class BlinkSelector : UnitAirSelector
    {
        /// <summary>
        /// 確認隱身位置
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="target"></param>
        /// <param name="position"></param>
        /// <param name="mask">可走的 area</param>
        /// <returns></returns>
        public bool CheckBlinkPosition(IBattleComponent attacker, IBattleComponent target,
            out Vector3 position, int mask = 1)
        {
            // The clearance of both radii plus 0.1 places the attacker just behind the target
            // without overlap. Example: radii 1 and 0.5 give r 1.6, sampled 1.6 behind the
            // target's facing.
            float r = target.Radius + attacker.Radius + 0.1f;
            if (NavMesh.SamplePosition(target.Position + -target.Forward * r, out NavMeshHit hit, r, mask))
            {
                position = hit.position;
                return true;
            }
            // The fallback returns the target's own position with false.
            position = target.Position;
            return false;
        }
    }
}
