/*
 * Checks getCombatNum against fixed soldier stats. It also checks that soldierSort returns the ids
 * ordered by descending power and leaves the power array itself sorted the same way.
 */
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.Model.vo;
using Xunit;

namespace Spartacus.Tests
{
    public class ConfigrationTests
    {
        [Fact]
        public void CombatPowerWeighsByJobAndSoldierSortOrdersTheIds()
        {
            SoldierData soldier = new SoldierData();
            soldier.property = new int[] { 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 };
            Assert.Equal(460, Configration.getCombatNum(soldier));
            soldier.property = new int[] { 30, 0, 10, 0, 0, 0, 0, 0, 0, 0 };
            Assert.Equal(20, Configration.getCombatNum(soldier));
            // Only the job changes here, and the same stats go from 20 to 25.
            soldier.job = 2;
            Assert.Equal(25, Configration.getCombatNum(soldier));

            int[] power = { 300, 100, 200 };
            int[] ids = { 7, 8, 9 };
            Assert.Equal(new[] { 7, 9, 8 }, Configration.soldierSort(power, Configration.SortType.DESC, ids));
            Assert.Equal(new[] { 300, 200, 100 }, power);
        }
    }
}
