/*
 * Exercises the wallet and progress wrappers directly on plain save data: failed removals leave
 * balances and events untouched, hard removals clamp at zero, and cats added per region are
 * counted and looked up by id.
 */
using Xunit;

/// <summary>Money and progress rules of the save wrappers, which need no engine.</summary>
public class WalletAndProgressRulesTests
{
    private static PlayerResourcesDataWrapper Wallet(double coins, ulong diamonds)
    {
        return new PlayerResourcesDataWrapper(new PlayerResourcesData { Money = coins, Diamonds = diamonds });
    }

    [Fact]
    public void RemoveWithoutEnoughMoneyFailsAndChangesNothing()
    {
        var wallet = Wallet(100, 5);
        bool removedEvent = false;
        wallet.RemoveMoneyEvent += (count, type) => removedEvent = true;

        // 150 exceeds 100 coins and 6 exceeds 5 diamonds, so both calls return false without
        // raising RemoveMoneyEvent.
        Assert.False(wallet.RemoveMoney(150, TypeMoney.Coin));
        Assert.False(wallet.RemoveMoney(6, TypeMoney.Diamond));

        Assert.Equal(100, wallet.Coins);
        Assert.Equal(5UL, wallet.Diamonds);
        Assert.False(removedEvent);
        // Removing exactly the balance counts as enough.
        Assert.True(wallet.RemoveMoney(100, TypeMoney.Coin));
        Assert.Equal(0, wallet.Coins);
    }

    [Fact]
    public void HardRemoveClampsAtZeroAndSucceeds()
    {
        var wallet = Wallet(100, 5);

        // With hardRemove, taking 150 from 100 leaves 0 instead of failing.
        Assert.True(wallet.RemoveMoney(150, TypeMoney.Coin, hardRemove: true));
        Assert.True(wallet.RemoveMoney(9, TypeMoney.Diamond, hardRemove: true));

        Assert.Equal(0, wallet.Coins);
        Assert.Equal(0UL, wallet.Diamonds);
    }

    [Fact]
    public void CatIdsMapToRegionsOfSixAndOpenInOrder()
    {
        var progress = new PlayerProgressDataWrapper(new PlayerProgressData());
        for (int i = 0; i < 6; i++)
        {
            progress.AddNewCatInRegion(0);
        }
        progress.AddNewCatInRegion(1);
        progress.AddNewCatInRegion(1);

        Assert.Equal(8, progress.GetCountOpenedCats());
        // Six cats fill region 0 as ids 0 to 5, so the two in region 1 are ids 6 and 7; id 8 is
        // unopened and id 12 falls in empty region 2.
        Assert.True(progress.IsCatOpened(5, 0));
        Assert.True(progress.IsCatOpened(7, 1));
        Assert.False(progress.IsCatOpened(8, 1));
        Assert.False(progress.IsCatOpened(12, 2));

        progress.SetCatAsShowedInWiki(7);
        Assert.True(progress.IsCatShowedInWiki(7));
        Assert.False(progress.IsCatShowedInWiki(6));
        Assert.False(progress.IsCatShowedInWiki(1));
    }
}
