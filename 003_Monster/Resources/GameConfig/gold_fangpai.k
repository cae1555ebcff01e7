ID	name	icon	des
1	1		
2	2		
5	5		
101	101		
102	102		
