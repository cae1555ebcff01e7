key	long_value	long_value2	rate	des
1	0	0	1	
2	100	100	2	
