/// <summary>
/// Looks up a level package's star requirement and coin price by package index. Indexes 0 and 1
/// cost nothing. Indexes 2 to 7 follow the rule star = 45 * index - 20, with the price rising by
/// 2000 per step from 3000.
/// </summary>
public static class GameLevelPackagePref {
    public static PackageInfo getLevelPackageInfo(int packageID) {
        switch (packageID) {
            case 0:
            return new PackageInfo() {
                star = 0,
                price = 0
            };

            case 1:
            return new PackageInfo() {
                star = 0,
                price = 0
            };

            case 2:
            return new PackageInfo() {
                star = 70,
                price = 3000
            };

            case 3:
            return new PackageInfo() {
                star = 115,
                price = 5000
            };

            case 4:
            return new PackageInfo() {
                star = 160,
                price = 7000
            };

            case 5:
            return new PackageInfo() {
                star = 205,
                price = 9000
            };

            case 6:
            return new PackageInfo() {
                star = 250,
                price = 11000
            };

            case 7:
            return new PackageInfo() {
                star = 295,
                price = 13000
            };
        }
        // Any index outside 0 to 7 uses the same star formula with a flat price of 15000. For
        // example, index 8 needs 45 * 8 - 20 = 340 stars.
        return new PackageInfo() {
            star = 45 * packageID - 20,
            price = 15000,
        };
    }
    public class PackageInfo {
        public int star;
        public int price;
    }
}
