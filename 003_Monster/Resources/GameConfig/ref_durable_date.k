key	long_value	mine_maxlvl	value	time	stone
1	1	10	100	86400	1
