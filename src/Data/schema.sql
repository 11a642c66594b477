-- Local database of the program: schema and seed. SqliteDao.EnsureDatabase runs this once to
-- create the database file beside the program.
-- Market.TradePairs: comma-separated pairs in TradePair.ToString() form ("BTC/CNY,LTC/CNY").
-- Need* = 1: the market needs that credential. FeeRateType: 0 = Amount, 1 = Percent.
CREATE TABLE Market(
    MarketCode TEXT PRIMARY KEY,
    MarketName TEXT NOT NULL,
    Site TEXT NOT NULL,
    TradePairs TEXT NOT NULL,
    NeedTradePwd INTEGER NOT NULL DEFAULT 0,
    NeedUserName INTEGER NOT NULL DEFAULT 0,
    NeedPwd INTEGER NOT NULL DEFAULT 0,
    NeedAccess INTEGER NOT NULL DEFAULT 0,
    NeedSecret INTEGER NOT NULL DEFAULT 0);
CREATE TABLE MarketAccount(
    JLUserId TEXT NOT NULL,
    MarketCode TEXT NOT NULL,
    TradePwd TEXT NOT NULL DEFAULT '',
    UserName TEXT NOT NULL DEFAULT '',
    Pwd TEXT NOT NULL DEFAULT '',
    AccessKey TEXT NOT NULL DEFAULT '',
    SecretKey TEXT NOT NULL DEFAULT '',
    PRIMARY KEY(JLUserId, MarketCode));
CREATE TABLE MarketSetting(
    JLUserId TEXT NOT NULL,
    MarketCode TEXT NOT NULL,
    BuyFeeRateType INTEGER NOT NULL,
    BuyFeeRate DOUBLE NOT NULL,
    SellFeeRateType INTEGER NOT NULL,
    SellFeeRate DOUBLE NOT NULL,
    SafeTime DOUBLE NOT NULL,
    MinSafeQty DOUBLE NOT NULL,
    SafeQtyRate DOUBLE NOT NULL,
    IntervalOfRefreshAccountInfo DOUBLE NOT NULL,
    IntervalOfRefreshDepthData DOUBLE NOT NULL,
    IntervalOfRefreshSession DOUBLE NOT NULL,
    IntervalOfRefreshTicker DOUBLE NOT NULL,
    IntervalOfRefreshTradeData DOUBLE NOT NULL,
    LastUpdatedDate TEXT NOT NULL,
    PRIMARY KEY(JLUserId, MarketCode));
-- Local users for the password-only sign-in: Pwd is the password encrypted with the user's ClientKey.
CREATE TABLE JLUser(
    UserId TEXT PRIMARY KEY,
    Pwd TEXT NOT NULL,
    ClientKey TEXT NOT NULL DEFAULT '');

INSERT INTO Market VALUES('huobi', '火币', 'http://localhost:18765/market/huobi/', 'BTC/CNY,LTC/CNY', 0, 0, 0, 1, 1);
INSERT INTO Market VALUES('OKCoinCn', 'OKCoin中国', 'http://localhost:18765/market/OKCoinCn/', 'BTC/CNY,LTC/CNY', 0, 0, 0, 1, 1);
INSERT INTO Market VALUES('coinbox', '币盒', 'http://localhost:18765/market/coinbox/', 'BTC/CNY,LTC/CNY,LTC/BTC', 1, 1, 1, 0, 0);
INSERT INTO Market VALUES('bitdragon', '比特龙', 'http://localhost:18765/market/bitdragon/', 'BTC/CNY', 0, 0, 0, 1, 1);
INSERT INTO Market VALUES('ltcmart', '莱特市场', 'http://localhost:18765/market/ltcmart/', 'LTC/CNY,LTC/BTC', 1, 0, 0, 1, 1);
INSERT INTO Market VALUES('goldbit', '金比特', 'http://localhost:18765/market/goldbit/', 'BTC/CNY,LTC/CNY', 1, 1, 1, 0, 0);
INSERT INTO Market VALUES('coinwin', '币赢', 'http://localhost:18765/market/coinwin/', 'BTC/USD,LTC/USD', 0, 0, 0, 1, 1);
INSERT INTO Market VALUES('btcstar', '比特星', 'http://localhost:18765/market/btcstar/', 'BTC/CNY,LTC/CNY', 0, 0, 0, 1, 1);
INSERT INTO Market VALUES('chaincn', '链中国', 'http://localhost:18765/market/chaincn/', 'BTC/CNY', 1, 1, 1, 0, 0);
INSERT INTO Market VALUES('bitwave', '比特浪', 'http://localhost:18765/market/bitwave/', 'BTC/USD,LTC/BTC', 0, 0, 0, 1, 1);

INSERT INTO MarketSetting SELECT 'default', MarketCode, 1, 0.2, 1, 0.2, 10, 0.1, 10, 5, 2, 60, 3, 3, '2014-01-01 00:00:00' FROM Market;
UPDATE MarketSetting SET BuyFeeRateType = 0, BuyFeeRate = 0.5, SellFeeRateType = 0, SellFeeRate = 0.5 WHERE MarketCode IN ('coinbox', 'chaincn');
UPDATE MarketSetting SET BuyFeeRate = 0, SellFeeRate = 0 WHERE MarketCode IN ('huobi', 'OKCoinCn');

-- The test account; its password is 123456 (encrypted with its empty ClientKey).
INSERT INTO JLUser VALUES('test3', '9/gKdSv4ON/EdOd2KNT8zzpcFDMnmS0ZIYq5O4QB8sY=', '');
