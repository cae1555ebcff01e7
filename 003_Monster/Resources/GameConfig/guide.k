ID	name	path	anim	delay	repeatNum	skipPosX	skipPosY	isModal	tip
1		WarField/Stage/PetField/SeatTable	guide		1				拖动宠物合成更强的宠物
2		WarField/Stage/PetField/retrive	guide		1				
3		WarField/top/coin	guide		201				
4		WarField/heroAltarBtn	guide		1				
5		HeroAltar/info/btnActHero	guide		1				
6		HeroAltar/info/upHeroBtn	guide		1				
7		HeroAltar/closeBtn	guide		1				
8		WarField/quickBuyBtn	guide		1				
9		WarField/warRedPacketBtn	guide		1				
10		WarField/warRedPacketBtn	guide		1				
11		WarField/warRedPacketBtn	guide		1				
12		WarField/skills/skill1	guide		1				
13		WarField/weapon/addBtn	guide		1				
14			guide		1				
101		MainCity/treasure	guide		1	200	-300		点击宝箱领取新手奖励
102		MainCity/redpacket	guide		1				红包可以兑换现金
103			guide		1				去玩水果机
104			guide		1				进入战斗
105			guide		1				观看战斗
106			guide		1				
